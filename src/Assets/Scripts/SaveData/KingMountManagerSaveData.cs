/*
 * Serialized state keyed by event id: last skill activation time and flag.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class KingMountManagerSaveData
{
    public string EventId;
    public DateTime LastActivateSkill;
    public bool KingMount;
}
