using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NewArtifactEffect : MonoBehaviour
{
    public void AssignArtifact(Artifact newArtifact)
    {
        throw new NotImplementedException();
    }
}
