/*
 * Each late frame, while PlayerManager has players, centers this camera on the x and y of
 * GetPlayerView and eases its orthographic size toward a zoom derived from that view's w value,
 * publishing the current size in Size.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    public static Camera selfCamera;
    public static float Size = 0;
    public Vector3 Target;
    private float view;
    private float r;
    private Vector4 rect;
	// Use this for initialization
	void Start ()
    {
        selfCamera = GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void LateUpdate () 
    {
        if (PlayerManager.instance.SelfPlayers != null && PlayerManager.instance.SelfPlayers.Count > 0)
        {
            GetOrthAndtarget();
            transform.position = Target;
            if (Mathf.Abs(view - selfCamera.orthographicSize) > 0.01f)
            {
                selfCamera.orthographicSize = Mathf.Lerp(selfCamera.orthographicSize, view, 5f * Time.deltaTime);
            }
            Size = selfCamera.orthographicSize;
        }
	}

    private void GetOrthAndtarget()
    {
        rect = PlayerManager.instance.GetPlayerView();
        r = rect.w;
        // The zoom is 8·sqrt(r) for small r and 1.5·r once r passes about 28.4, then clamped to
        // [10, 100]. For example, r=4 gives 16, r=1 gives 10 and r=100 gives 100.
        view = Mathf.Min(Mathf.Max(r * Mathf.Max(8f/Mathf.Sqrt(r), 1.5f),10f), 100f);
        Target = new Vector3(rect.x, rect.y, 0);
    }
}
