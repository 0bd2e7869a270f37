using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum IAPCode
{
    SUCCESS,
    PLUGIN_ERROR_MSG,
    INTERNET_CONNECTION,
}
