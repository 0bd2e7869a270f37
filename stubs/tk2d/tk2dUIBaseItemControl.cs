// Stands in for 2D Toolkit's tk2dUIBaseItemControl
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour
{
    public tk2dUIItem uiItem;
}
