using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CreaturePool
{
    public GameObject RequestObject()
    {
        throw new NotImplementedException();
    }
}
