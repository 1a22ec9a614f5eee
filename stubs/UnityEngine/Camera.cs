// Stands in for UnityEngine.Camera: keeps its settings and does the real projection maths between world,
// viewport and screen space; renders nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        float? fixedAspect;
        public float aspect { get { return fixedAspect ?? (pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f); } set { fixedAspect = value; } }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        static Camera[] Enabled() { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); }
        public static Camera main { get { return Enabled().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public static Camera[] allCameras { get { return Enabled(); } }
        // Only set while the engine renders; nothing renders here.
        public static Camera current { get { return null; } }

        /// <summary>
        /// Draws nothing in this stub and just returns true; Unity renders the camera's view.
        /// </summary>
        public bool Render() { return true; }
        /// <summary>
        /// Renders nothing and reports success for any non-null cubemap, whereas Unity actually
        /// renders the scene into its six faces.
        /// </summary>
        public bool RenderToCubemap(Cubemap cubemap) { return cubemap != null; }

        // Half the view size at distance z along the view axis, as x and y.
        Vector2 HalfSize(float z)
        {
            float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = HalfSize(local.z);
            return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var half = HalfSize(position.z);
            var local = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var vp = ScreenToViewportPoint(position);
            var near = ViewportToWorldPoint(new Vector3(vp.x, vp.y, nearClipPlane));
            var far = ViewportToWorldPoint(new Vector3(vp.x, vp.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }
}
