// Stand-in for Unity's Input and Camera: the host sets the mouse; an orthographic camera maps
// screen pixels to world points around its position.
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static bool requested, held, wasHeld;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is tracked; buttons 1 and 2, which Unity reports, always give false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;

        internal static void Set(Vector3 position, bool pressed)
        {
            mousePosition = position;
            requested = pressed;
        }

        internal static void BeginFrame()
        {
            wasHeld = held;
            held = requested;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Screen size is fixed here; Unity maps with the actual screen.
        /// </summary>
        const float ScreenWidth = 1600f, ScreenHeight = 900f;

        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        float UnitsPerPixel => 2f * orthographicSize / ScreenHeight;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (screen.x - ScreenWidth / 2) * UnitsPerPixel,
                               centre.y + (screen.y - ScreenHeight / 2) * UnitsPerPixel, centre.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 centre = transform.position;
            return new Vector3(ScreenWidth / 2 + (world.x - centre.x) / UnitsPerPixel,
                               ScreenHeight / 2 + (world.y - centre.y) / UnitsPerPixel, world.z - centre.z);
        }
    }
}
