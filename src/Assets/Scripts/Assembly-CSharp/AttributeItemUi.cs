using UnityEngine;

// A row of the memory tooltip: the stat's title and its number.
public class AttributeItemUi : MonoBehaviour
{
    public tk2dTextMesh number;

    public tk2dTextMesh title;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
