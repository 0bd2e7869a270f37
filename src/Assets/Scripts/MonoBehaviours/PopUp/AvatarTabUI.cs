using UnityEngine;

// The Avatar tab of the custom crab screen: the player's custom crab, assembled from its parts.
public class AvatarTabUI : MonoBehaviour
{
    public CustomCreatureUI customCreatureUI;

    public bool HasTabOpen { get; set; }

    public void Init()
    {
        HasTabOpen = false;
    }

    public void PrepareBeforeShowPopUp()
    {
        CustomCreatureData data = CustomCreatureManager.Instance.PlayerCustomCreatureData;
        customCreatureUI.SetActive(data != null);
        if (data != null)
        {
            customCreatureUI.AssembleCustomCreatureUI(data);
        }
    }

    public void HidePopUp()
    {
        HasTabOpen = false;
    }
}
