using UnityEngine;

// Marks the root of a layer of objects (the UI layer) in the scene.
public class ObjectLayer : MonoBehaviour
{
}
