/*
 * Resizes this camera's viewport so it covers the screen rectangle between two world-space markers
 * as seen by a source camera. Start caches this camera and falls back to Camera.main when no
 * source camera is set, so LateUpdate never reads a null source. Each LateUpdate, after other
 * scripts have moved the markers, projects both markers to pixels and scales them into a
 * normalized rect. It then sets the orthographic size in proportion to that rect's height. With
 * ExecuteInEditMode, this also runs in the editor.
 */
using UnityEngine;

/// <summary>
/// Sample script showing how to display a 3D object on top of everything, regardless of the depth.
/// Create a 3D camera in addition to the main camera, and parent this script to it.
/// Remember to check the fullSize field as it's likely that since you will be using a separate viewport,
/// you will want to make it differ from your existing camera's size (usually making it smaller).
/// </summary>
[RequireComponent(typeof(Camera))]

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// Camera whose viewport will be adjusted to match the top left and bottom right anchors.
    /// </summary>
    public Camera sourceCamera;

    /// <summary>
    /// Reference to the top left corner of the camera's viewport in world space.
    /// </summary>
    public Transform topLeft;

    /// <summary>
    /// Reference to the bottom right corner of the camera's viewport in world space.
    /// </summary>
    public Transform bottomRight;

    Camera mCam;
    
    /// <summary>
    /// Custom size of the orthographic camera.
    /// </summary>
    public float fullSize = 1f;

    void Start ()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Example: on a 1000x500 screen, topLeft at pixel (100,400) and bottomRight at
            // (300,100) give rect x 0.1, y 0.2, width 0.2, height 0.6.
            Vector3 z = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 zero = sourceCamera.WorldToScreenPoint(bottomRight.position);

            Rect r = new Rect(z.x / Screen.width, zero.y / Screen.height,
                (zero.x - z.x) / Screen.width, (z.y - zero.y) / Screen.height);
            // Scaling by the rect height keeps world units per pixel steady as the viewport
            // shrinks, e.g. fullSize 1 and height 0.6 give size 0.6.
            float size = fullSize * r.height;

            // Assigning only on change avoids rewriting camera settings every frame.
            if (r != mCam.rect) mCam.rect = r;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
