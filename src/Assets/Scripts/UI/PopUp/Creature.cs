using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Creature : MonoBehaviour
{
    public enum Family
    {
        Krill,
        Crab,
        Lobster,
    }

    public PlayerCreatureSlot OriginCreatureSlot;

    public Transform Transform;
}
