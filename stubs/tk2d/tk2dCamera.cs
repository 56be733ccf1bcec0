// Stand-in for 2D Toolkit (tk2d) camera: keeps its zoom factor; nothing is drawn.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    private float zoomFactor = 1f;

    public float ZoomFactor
    {
        get { return zoomFactor; }
        set { zoomFactor = value; }
    }
}
