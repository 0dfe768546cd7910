// Stands in for Unity's UnityEngine.Camera: an orthographic camera that holds its settings and maps world and
// viewport points (by its transform's position and rotation); it draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? fixedAspect;

        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        // Screen.width / Screen.height unless set.
        public float aspect
        {
            get => fixedAspect ?? (float)Screen.width / Screen.height;
            set => fixedAspect = value;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 r = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(r.x / (2 * orthographicSize * aspect) + 0.5f, r.y / (2 * orthographicSize) + 0.5f, r.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var r = new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
            return transform.position + transform.rotation * r;
        }
    }
}
