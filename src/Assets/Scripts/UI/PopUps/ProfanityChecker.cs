using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ProfanityChecker : MonoSingleton<ProfanityChecker>
{
    public bool CheckProfanity(string text)
    {
        throw new NotImplementedException();
    }
}
