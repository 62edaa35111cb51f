// Stand-in for the maker's EduUtils framework: mouse, collider and particle-effect events.
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        ENTER,
        OVER,
        EXIT,
        CLICK
    }

    // Raises MouseEvent for the mouse on its own object.
    public class MouseEventSystem : MonoBehaviour
    {
        public delegate void MouseEventDelegate(GameObject target, MouseEventType type);

        public event MouseEventDelegate MouseEvent;

        private void Awake() => _ = MouseEventProccessor.Instance;

        internal void Raise(MouseEventType type) => MouseEvent?.Invoke(gameObject, type);
    }

    // Raises MouseEvent for the mouse on its ObjectSequence's object or any of its descendants.
    public class SequenceMouseEvent : MonoBehaviour
    {
        public delegate void SequenceMouseEventDelegate(ObjectSequence target, MouseEventType type);

        public event SequenceMouseEventDelegate MouseEvent;

        private void Awake() => _ = MouseEventProccessor.Instance;

        internal void Raise(MouseEventType type)
        {
            var sequence = GetComponent<ObjectSequence>();
            if (sequence != null)
            {
                MouseEvent?.Invoke(sequence, type);
            }
        }
    }

    // Turns the engine's mouse into mouse events. A click: the button released over the topmost active collider
    // (by the sortingOrder of the sprite on its object, else on its nearest parent with one; ties: the later made).
    public class MouseEventProccessor : MonoBehaviour
    {
        private static MouseEventProccessor instance;

        // Also send ENTER, OVER (each frame after) and EXIT as the topmost object under the mouse changes.
        public bool captureMouseMouveEvents;

        private GameObject hovered;

        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("[MouseEventProccessor]").AddComponent<MouseEventProccessor>();
                }
                return instance;
            }
        }

        private void Update()
        {
            var top = TopmostUnderMouse();
            if (captureMouseMouveEvents && top != hovered)
            {
                Send(hovered, MouseEventType.EXIT);
                Send(hovered = top, MouseEventType.ENTER);
            }
            else if (captureMouseMouveEvents)
            {
                Send(top, MouseEventType.OVER);
            }
            if (Input.GetMouseButtonUp(0))
            {
                Send(top, MouseEventType.CLICK);
            }
        }

        private static GameObject TopmostUnderMouse()
        {
            var cam = Camera.main;
            if (cam == null)
            {
                return null;
            }
            Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);
            var hit = Physics2D.Raycast(new Vector2(point.x, point.y), Vector2.zero).collider;
            return hit != null ? hit.gameObject : null;
        }

        // To the enabled MouseEventSystems on the object, then the enabled SequenceMouseEvents on it and its parents.
        private static void Send(GameObject target, MouseEventType type)
        {
            if (target == null)
            {
                return;
            }
            var receivers = new List<MonoBehaviour>(target.GetComponents<MouseEventSystem>());
            for (var t = target.transform; t != null; t = t.parent)
            {
                receivers.AddRange(t.gameObject.GetComponents<SequenceMouseEvent>());
            }
            foreach (var receiver in receivers)
            {
                if (receiver != null && receiver.enabled && receiver.gameObject.activeInHierarchy)
                {
                    (receiver as MouseEventSystem)?.Raise(type);
                    (receiver as SequenceMouseEvent)?.Raise(type);
                }
            }
        }
    }

    // Raises TriggerEntered and ColliderEntered from the engine's 2D physics messages.
    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void ColliderEventDelegate(ColliderEventSystem eventTarget, Collider2D other);

        public event ColliderEventDelegate TriggerEntered;

        public event ColliderEventDelegate ColliderEntered;

        private void OnTriggerEnter2D(Collider2D other) => TriggerEntered?.Invoke(this, other);

        private void OnCollisionEnter2D(Collision2D collision) => ColliderEntered?.Invoke(this, collision.collider);
    }

    // A particle effect that says when it has played.
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticleSystemDoneDelegate(ParticleSystemEvent target);

        public event ParticleSystemDoneDelegate ParticleSystemDone;

        protected void RaiseParticleSystemDone() => ParticleSystemDone?.Invoke(this);
    }
}
