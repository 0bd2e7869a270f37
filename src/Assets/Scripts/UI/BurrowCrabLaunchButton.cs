using UnityEngine;

// The HUD button of the burrower crabs the player holds, with their count.
public class BurrowCrabLaunchButton : MonoBehaviour
{
    public tk2dTextMesh countText;

    public void UpdateCountText()
    {
        countText.SetText(string.Format("x{0}", PlayerSystem.Instance.BurrowCrabCount));
    }
}
