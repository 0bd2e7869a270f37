using UnityEngine;

// An icon with an amount beside it.
public class SpriteTextGroupUI : MonoBehaviour
{
    public tk2dTextMesh amountText;
}
