// Stands in for the project's tk2d add-on tk2dUIMultipleProgressBar: keeps its value
using UnityEngine;

public class tk2dUIMultipleProgressBar : MonoBehaviour
{
    [SerializeField] private float value;

    public float Value
    {
        get { return value; }
        set { this.value = value; }
    }
}
