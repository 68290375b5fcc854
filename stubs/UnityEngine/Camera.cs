// A stand-in for the Unity engine: a perspective camera on a fixed 1280x720 screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Vertical, in degrees.
        /// </summary>
        public float fieldOfView = 60f;

        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A ray from the camera's position through a screen pixel (0, 0 at the bottom left); z is
        /// ignored.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            float halfHeight = (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180.0);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            var local = new Vector3(
                (screenPoint.x / Screen.width * 2f - 1f) * halfWidth,
                (screenPoint.y / Screen.height * 2f - 1f) * halfHeight,
                1f);
            return new Ray(transform.position, (transform.rotation * local).normalized);
        }
    }
}
