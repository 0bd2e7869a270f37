using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpecialCreatureDetailsPopUp : PopUp
{
    public void SetCreatureSlot(SpecialCreatureSlot slot)
    {
        throw new NotImplementedException();
    }
}
