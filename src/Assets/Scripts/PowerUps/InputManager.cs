using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InputManager : MonoSingleton<InputManager>
{
    public event Action<Vector3> OnTap;
}
