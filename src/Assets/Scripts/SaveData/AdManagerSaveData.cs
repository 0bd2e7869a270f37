/*
 * Serialized ad state holding a single timestamp named CrossPromo.
 */
using System;
using UnityEngine;

public class AdManagerSaveData
{
    public DateTime CrossPromo;
}
