using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LocalizedTextData
{
    public string GetText()
    {
        throw new NotImplementedException();
    }
}
