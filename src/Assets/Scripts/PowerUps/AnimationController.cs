using UnityEngine;

// The monster's body rig: the center vertex is where attached creatures (the golden leech) hold on
public class AnimationController : MonoBehaviour
{
    public Transform centerVertexController;
}
