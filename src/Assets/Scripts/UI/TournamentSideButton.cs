using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TournamentSideButton : SpriteButton
{
    public void SetStatusAvailable()
    {
        throw new NotImplementedException();
    }

    public void SetStatusEnded()
    {
        throw new NotImplementedException();
    }

    public void SetStatusInProgress()
    {
        throw new NotImplementedException();
    }

    public void SetStatusNotAvailable()
    {
        throw new NotImplementedException();
    }

    public void ToggleEffect()
    {
        throw new NotImplementedException();
    }
}
