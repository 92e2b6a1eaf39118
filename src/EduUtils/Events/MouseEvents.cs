using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        /// <summary>The left button was pressed over the object.</summary>
        MOUSE_BUTTON_0 = 0,
        MouseDown = 0,
        /// <summary>The left button was released over the object it was pressed on.</summary>
        CLICK = 1,
        Click = 1,
        ENTER = 2,
        EXIT = 3
    }

    /// <summary>
    /// Reads the mouse each frame, finds the object under it by its enabled 2D collider through
    /// Camera.main, and sends the events to that object's mouse-event components. ENTER and EXIT are
    /// sent only while captureMouseMouveEvents is set.
    /// </summary>
    public class MouseEventProccessor : MonoBehaviour
    {
        static MouseEventProccessor instance;

        public bool captureMouseMouveEvents;

        GameObject pressed;
        GameObject hovered;

        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("MouseEventProccessor").AddComponent<MouseEventProccessor>();
                }
                return instance;
            }
        }

        void Update()
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return;
            }

            GameObject hit = HitTest(camera.ScreenToWorldPoint(Input.mousePosition));

            if (captureMouseMouveEvents && hit != hovered)
            {
                GameObject left = hovered;
                hovered = hit;
                Send(left, MouseEventType.EXIT);
                Send(hit, MouseEventType.ENTER);
            }

            if (Input.GetMouseButtonDown(0))
            {
                pressed = hit;
                Send(hit, MouseEventType.MOUSE_BUTTON_0);
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (hit == pressed)
                {
                    Send(hit, MouseEventType.CLICK);
                }
                pressed = null;
            }
        }

        /// <summary>
        /// The object whose collider holds the point; among several, the nearest to the camera, then
        /// the newest.
        /// </summary>
        static GameObject HitTest(Vector3 point)
        {
            return FindObjectsOfType<Collider2D>().Reverse()
                .Where(c => c.enabled && Contains(c.bounds, point))
                .OrderBy(c => c.transform.position.z)
                .Select(c => c.gameObject)
                .FirstOrDefault();
        }

        static bool Contains(Bounds bounds, Vector3 point)
        {
            return point.x > bounds.min.x && point.x < bounds.max.x && point.y > bounds.min.y && point.y < bounds.max.y;
        }

        static void Send(GameObject target, MouseEventType type)
        {
            if (target == null)
            {
                return;
            }
            foreach (MouseEventReceiver receiver in target.GetComponents<MouseEventReceiver>())
            {
                if (receiver.enabled)
                {
                    receiver.Raise(type);
                }
            }
        }
    }

    /// <summary>
    /// Base of the components that get the mouse events of their object; it makes sure the
    /// MouseEventProccessor runs.
    /// </summary>
    public abstract class MouseEventReceiver : MonoBehaviour
    {
        void Awake()
        {
            MouseEventProccessor processor = MouseEventProccessor.Instance;
        }

        internal abstract void Raise(MouseEventType type);
    }

    public class MouseEventSystem : MouseEventReceiver
    {
        public event UnityAction<GameObject, MouseEventType> MouseEvent;

        internal override void Raise(MouseEventType type)
        {
            MouseEvent?.Invoke(gameObject, type);
        }
    }

    /// <summary>
    /// Mouse events that hand on the T found on the same object.
    /// </summary>
    public class GenericMouseEvent<T> : MouseEventReceiver where T : Component
    {
        public event UnityAction<T, MouseEventType> MouseEvent;

        internal override void Raise(MouseEventType type)
        {
            MouseEvent?.Invoke(GetComponent<T>(), type);
        }
    }

    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
    }

    /// <summary>
    /// Raises ColliderEntered on every trigger entered by its object.
    /// </summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public event UnityAction<ColliderEventSystem, Collider2D> ColliderEntered;

        void OnTriggerEnter2D(Collider2D other)
        {
            ColliderEntered?.Invoke(this, other);
        }
    }

    public class ParticleSystemEvent : MonoBehaviour
    {
        public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

        protected void RaiseParticleSystemDone()
        {
            ParticleSystemDone?.Invoke(this);
        }
    }

    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }
}
