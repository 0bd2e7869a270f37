using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CoopHelperListItem : MonoBehaviour
{
    public void Init(CoopHelpers arg0, object arg1)
    {
        throw new NotImplementedException();
    }
}
