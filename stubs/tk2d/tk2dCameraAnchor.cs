// Stands in for 2D Toolkit's tk2dCameraAnchor: with no camera, the anchor point is the origin and the offset is the local position
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
    [SerializeField] private Vector2 anchorOffsetPixels = new Vector2(0, 0);

    public Vector2 AnchorOffsetPixels
    {
        get { return anchorOffsetPixels; }
        set { anchorOffsetPixels = value; }
    }

    public void ForceUpdateTransform()
    {
        transform.localPosition = new Vector3(anchorOffsetPixels.x, anchorOffsetPixels.y, transform.localPosition.z);
    }
}
