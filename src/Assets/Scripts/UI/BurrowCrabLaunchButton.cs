using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BurrowCrabLaunchButton : MonoBehaviour
{
    public void UpdateCountText()
    {
        throw new NotImplementedException();
    }
}
