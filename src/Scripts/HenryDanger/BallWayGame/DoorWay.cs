/*
 * Rotates a gate about Z with a linear DOTween tween: OpenDoor turns it to openingAngle and
 * CloseDoor back to the Z angle read in Start, each over openingSpeed seconds, keeping the X and Y
 * angles.
 */
using UnityEngine;
using DG.Tweening;

public class DoorWay : MonoBehaviour
{
    public float openingAngle, openingSpeed = 0.3f;
    Transform thisTransform;
    /// <summary>
    /// Read once in Start, so CloseDoor always returns to the scene's starting angle however often
    /// the door opens.
    /// </summary>
    float originalRotationZ;

    private void Start()
    {
        thisTransform = transform;
        originalRotationZ = thisTransform.rotation.eulerAngles.z;
    }

    public void OpenDoor()
    {
        Vector3 _rotation = new Vector3(transform.rotation.eulerAngles.x,
            transform.rotation.eulerAngles.y, openingAngle);
        thisTransform.DORotate(_rotation, openingSpeed).SetEase(Ease.Linear);


    }

    public void CloseDoor()
    {
        Vector3 _rotation = new Vector3(transform.rotation.eulerAngles.x,
            transform.rotation.eulerAngles.y, originalRotationZ);
        thisTransform.DORotate(_rotation, openingSpeed).SetEase(Ease.Linear);



    }
}
