using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FairyOfferPopUp : PopUp
{
    public void SetFairyOffer(Fairy.Offer offer)
    {
        throw new NotImplementedException();
    }
}
