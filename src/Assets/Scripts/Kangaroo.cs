/*
 * Controls one kangaroo that rises from a hidden height and later drops back. Awake finds the
 * "mic" and "Head" children by name and records the raised local position. It then parks the body
 * at hiddenPosition. Show(duration) stops any running cycle and starts one that rises, holds for
 * the duration and drops. The cycle then pauses randomly and raises SimulationDone. isActive
 * covers the whole cycle, while isInCorrectPosition is true only while the kangaroo is fully up.
 */
using DG.Tweening;
using EduUtils.Visual;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Kangaroo : MonoBehaviour
{
    public event UnityAction SimulationDone;

    public ObjectSequence smallGangaroo;
    public ObjectSequence kangarooHead;
    public bool isActive;
    public bool isInCorrectPosition;
    float visibleDuration;
    Vector3 visiblePosition;

    Coroutine coroutine;
    public float hiddenPosition = -3.5f;

    public void Awake()
    {
        smallGangaroo = FindChild(gameObject, "mic").GetComponent<ObjectSequence>();
        kangarooHead = FindChild(gameObject, "Head").GetComponent<ObjectSequence>();
        kangarooHead.setCurrentChildIndex(1);

        // The position set in the scene is taken as the raised position before the body is moved
        // down.
        visiblePosition = smallGangaroo.transform.localPosition;

        foreach (SpriteRenderer r in smallGangaroo.GetComponentsInChildren<SpriteRenderer>())
            r.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;

        // The two-argument constructor keeps x, puts y at hiddenPosition and sets z to 0.
        Vector3 initPosition = new Vector3(smallGangaroo.transform.localPosition.x, hiddenPosition);
        smallGangaroo.transform.localPosition = initPosition;
    }

    /// <summary>
    /// Returns the first transform under fromGameObject, the object itself included, whose name
    /// contains withName. By default GetComponentsInChildren skips inactive children. Returns null
    /// when nothing matches.
    /// </summary>
    public GameObject FindChild(GameObject fromGameObject, string withName)
    {
        Transform[] allTransforms = fromGameObject.transform.GetComponentsInChildren<Transform>();
        foreach (Transform target in allTransforms)
        {
            if (target.gameObject.name.Contains(withName))
            {
                return target.gameObject;
            }
        }
        return null;
    }

    public void ChangeHead()
    {
        kangarooHead.setCurrentChildIndex(0);
    }

    public void Show(float duration)
    {
        visibleDuration = duration;
        kangarooHead.setCurrentChildIndex(1);
        DoKill();
        coroutine = StartCoroutine(Show());
    }

    /// <summary>
    /// Stopping the previous coroutine keeps two cycles from running at once. A stopped cycle never
    /// raises SimulationDone.
    /// </summary>
    public void DoKill()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
    }

    IEnumerator Show()
    {
        isActive = true;
        isInCorrectPosition = false;

        // The cycle starts from the hidden height at the current x, so the rise plays even if the
        // body was left mid-way.
        Vector3 _fromPosition = new Vector3(smallGangaroo.transform.localPosition.x,hiddenPosition);
        yield return smallGangaroo.transform.DOLocalMove(visiblePosition, .5f).From(_fromPosition).WaitForCompletion();
        isInCorrectPosition = true;
       

        yield return new WaitForSeconds(visibleDuration);

        isInCorrectPosition = false;
        yield return smallGangaroo.transform.DOLocalMove(_fromPosition, .5f).WaitForCompletion();
        isActive = false;

        // A random 0.15-0.5 s gap follows the drop before listeners are told the cycle ended.
        yield return new WaitForSeconds(Random.Range(0.15f, .5f));

        if (SimulationDone != null)
            SimulationDone();
    }
}
