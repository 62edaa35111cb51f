// Stand-in for the maker's EduUtils framework: object sequences and the particle-effect cleaner.
using System;
using EduUtils.Events;
using EduUtils.GameUtil;
using UnityEngine;

namespace EduUtils.Visual
{
    // Shows its current direct child and hides the others. No Awake, Start or LateUpdate of its own:
    // subclasses declare theirs, which would hide them.
    public class ObjectSequence : MonoBehaviour
    {
        public delegate void CurrentChildChangedDelegate(ObjectSequence target, uint index);

        public event CurrentChildChangedDelegate CurrentChildChanged;

        // Serialized, so that a clone keeps its current child.
        [SerializeField] private uint currentChildIndex;

        // The direct children's objects, read from the transform at first use (so it works on prefabs that never woke) and
        // kept, as Unity keeps a serialized list: an object parented to the sequence later (a paint spot) is not one of them.
        [SerializeField] private GameObject[] sequenceChildren;

        public GameObject[] children => sequenceChildren != null && sequenceChildren.Length > 0
            ? sequenceChildren : sequenceChildren = transform.GetChildrenAsGameObjects();

        public uint CurrentChildIndex => currentChildIndex;

        // The current child, or null when the index is past the last child.
        public GameObject CurrentChild => currentChildIndex < children.Length ? children[currentChildIndex] : null;

        public void setCurrentChildIndex(int index)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index), name + " has no child " + index);
            }
            setCurrentChildIndex((uint)index);
        }

        public void setCurrentChildIndex(uint index)
        {
            currentChildIndex = index;
            ShowCurrentChild();
            CurrentChildChanged?.Invoke(this, index);
        }

        public void setRandomCurrentChildIndex()
        {
            if (children.Length > 0)
            {
                setCurrentChildIndex(UnityEngine.Random.Range(0, children.Length));
            }
        }

        // A clone or a freshly built scene object shows just its current child.
        private void OnEnable() => ShowCurrentChild();

        private void ShowCurrentChild()
        {
            for (int i = 0; i < children.Length; i++)
            {
                var child = children[i];
                if (child.activeSelf != (i == currentChildIndex))
                {
                    child.SetActive(i == currentChildIndex);
                }
            }
        }
    }

    // A particle effect: once `duration` seconds have passed since it woke, it says it is done and goes away.
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        public float duration = 1f;

        private float wokeAt;
        private bool done;

        private void Awake() => wokeAt = Time.time;

        private void Update()
        {
            if (!done && Time.time - wokeAt + 1e-4f >= duration)
            {
                done = true;
                RaiseParticleSystemDone();
                Destroy(gameObject);
            }
        }
    }
}
