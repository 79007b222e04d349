/*
 * After each frame's updates, projects two world-space markers through a source camera into screen
 * space. It turns them into a normalized viewport rect for this camera and scales its orthographic
 * size by the rect's height. The camera is disabled while the top-left marker is inactive.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera allows it to be rapidly adjusted and kept on screen.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

	void Start ()
    {
        mCam = camera;
        // Falls back to the main camera when no source camera is assigned.
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

	void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // Viewport y counts from the bottom, so the bottom-right marker gives the origin.
                // Example: on a 1000x500 screen, tl (100,400) and br (300,100) give x 0.1, y 0.2,
                // width 0.2, height 0.6.
                Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
                    (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

                // With fullSize 1 and rect height 0.6, the orthographic size becomes 0.6.
                float size = fullSize * rect.height;

                if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                mCam.enabled = true;
            }
            else mCam.enabled = false;
        }
    }
}
