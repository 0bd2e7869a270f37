using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PluginAgent : MonoSingleton<PluginAgent>
{
    public void callDialogBox(string arg0, string arg1, string arg2, Action arg3, bool arg4 = default)
    {
        throw new NotImplementedException();
    }

    public void callDialogBox(string empty, string arg1, string arg2, string arg3, Action<bool> onQuitReturned, bool arg5)
    {
        throw new NotImplementedException();
    }

    public string getAPKKeyHash()
    {
        throw new NotImplementedException();
    }
}
