using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayerCreatureDetailsPopUp : PopUp
{
    public void SetCreatureSlot(PlayerCreatureSlot slot)
    {
        throw new NotImplementedException();
    }
}
