using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PowerUpDetailsPopUp : PopUp
{
    public void SetPowerUp(PowerUp powerUp)
    {
        throw new NotImplementedException();
    }
}
