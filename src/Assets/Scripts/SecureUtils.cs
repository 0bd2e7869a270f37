using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SecureUtils
{
    public static Dictionary<string, object> DecryptDictionary(string result)
    {
        throw new NotImplementedException();
    }

    public static IDictionary<string, object> EncryptCloudCodeParams(Dictionary<string, object> requestParams)
    {
        throw new NotImplementedException();
    }
}
