// Stand-in for UnityEngine.Camera, Screen, Resolution and Cursor. Nothing is drawn; the conversions between
// world and screen use a plain projection from the camera's transform over the whole screen: perspective by
// fieldOfView (vertical, degrees), or orthographic by orthographicSize (half the view's height).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float Near = 0.3f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        static float Aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
        float HalfHeightAt(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeightAt(l.z);
            if (Math.Abs(h) < 1e-6f) h = 1e-6f;
            float nx = l.x / (h * Aspect), ny = l.y / h;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z);
            float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
            var l = new Vector3(nx * h * Aspect, ny * h, position.z);
            return transform.position + transform.rotation * l;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, Near));
            Vector3 dir = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        // The display the player runs on: a plain 1920x1080 monitor.
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
