using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CloudSaveManager : MonoSingleton<CloudSaveManager>
{
    public enum CloudResult
    {
        SUCCESS,
    }

    public object GameAgentLoginHandler;

    public string UserId;

    public void SignInAsAnonymous(Action<CloudSaveManager.CloudResult> arg0)
    {
        throw new NotImplementedException();
    }
}
