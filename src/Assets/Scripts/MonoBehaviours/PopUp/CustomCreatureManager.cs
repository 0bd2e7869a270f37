using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CustomCreatureManager : MonoSingleton<CustomCreatureManager>
{
    public class CustomCrabPoint
    {
        public Vector3 amethystClawsPosition;

        public Vector3 amethystLegsPosition;

        public Vector3 emeraldClawsPosition;

        public Vector3 emeraldLegsPosition;

        public Vector3 garnetClawsPosition;

        public Vector3 garnetLegsPosition;
    }

    public CustomCreatureManager.CustomCrabPoint GetCustomCrabPoint;

    public bool HasUnlockedCustomCreature;

    public object InitNewCoopHelper;

    public CustomCreatureData PlayerCustomCreatureData;

    public event Action PlayerCustomCreatureUpdated;
}
