/*
 * Lets plain classes run per-frame code by raising OnUpdate each frame, OnLateUpdate in LateUpdate
 * and OnOneSecondInterval once per whole second elapsed.
 */
using System;
using UnityEngine;

// One Update/LateUpdate and a one-second tick that plain classes can listen to
public class PollingHelper : MonoSingleton<PollingHelper>
{
    private float secondTimer;

    public event Action OnLateUpdate;

    public event Action OnOneSecondInterval;

    public event Action OnUpdate;

    private void Update()
    {
        if (OnUpdate != null)
        {
            OnUpdate();
        }

        secondTimer += Time.unscaledDeltaTime;
        // Unscaled time keeps ticking when timeScale is 0; a 2.5-second frame fires two ticks and
        // keeps 0.5.
        while (secondTimer >= 1f)
        {
            secondTimer -= 1f;
            if (OnOneSecondInterval != null)
            {
                OnOneSecondInterval();
            }
        }
    }

    private void LateUpdate()
    {
        if (OnLateUpdate != null)
        {
            OnLateUpdate();
        }
    }
}
