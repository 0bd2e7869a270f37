using System;
using UnityEngine;

// Turns a touch (or mouse button 0) on the game world into OnTap with its world position
public class InputManager : MonoSingleton<InputManager>
{
    public event Action<Vector3> OnTap;

    private void Update()
    {
        Vector3 screenPosition;
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            screenPosition = Input.GetTouch(0).position;
        }
        else if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
        {
            screenPosition = Input.mousePosition;
        }
        else
        {
            return;
        }

        // A popup covers the game world; a paused game (e.g. the skill tree shown) takes no taps
        if ((MonoSingleton<PopUpManager>.isInstanceReady && PopUpManager.Instance.StackCount > 0)
            || (MonoSingleton<GameManager>.isInstanceReady && GameManager.Instance.IsGamePaused))
        {
            return;
        }

        if (OnTap != null)
        {
            Camera camera = MonoSingleton<GameManager>.isInstanceReady ? GameManager.Instance.gameCamera : Camera.main;
            OnTap(camera != null ? camera.ScreenToWorldPoint(screenPosition) : screenPosition);
        }
    }
}
