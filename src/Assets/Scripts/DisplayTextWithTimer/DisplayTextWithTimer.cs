/*
 * Pooled toast that shows a message, an icon and an optional countdown, then fades out and returns
 * itself to the pool. Show without a timer delegate uses the resource layout and fades out at
 * once. With a delegate, Update polls it every frame for the remaining seconds and fades out when
 * it reaches zero. After 3 seconds of unpaused display the panel slides into a compact Simple mode
 * that shows only the timer. A tap slides it back to Complex and restarts the wait. Init must run
 * once to hook the tap and the game pause and resume events.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class DisplayTextWithTimer : MonoBehaviour
{
    public enum Mode
    {
        Simple,
        Complex
    }

    public Mode currentMode = Mode.Complex;

    bool isAnimating;
    public tk2dTextMesh mainTextMesh;
    public tk2dTextMesh timerTextMesh;
    public float fadeOutTime;
    public tk2dBaseSprite iconSprite;
    public tk2dBaseSprite bgSprite;
    public PooledObject pooledObject;
    public SpriteButton button;

    /// <summary>
    /// Returns the remaining seconds; while it is non-null, Update drives the countdown, the fade
    /// and the auto-switch.
    /// </summary>
    Func<float> timerFunction;
    bool isPause = false;
    const float timeToWait = 3.0f;
    /// <summary>
    /// Seconds shown in Complex mode. It is counted only while the game is not paused and is
    /// compared against timeToWait.
    /// </summary>
    float elapsedTime = 0f;
    bool isInit = false;
    bool isAutoSwitching = false;

    private void Update()
    {
        if (timerFunction != null)
        {
            var remainingTime = timerFunction.Invoke();
            // At zero or below, the text is pinned to 0. The delegate is cleared so FadeOut runs
            // only once and Update stops processing.
            if (remainingTime > 0)
            {
                UpdateTimerText(remainingTime);                
            }
            else
            {
                UpdateTimerText(0);
                timerFunction = null;
                FadeOut();
            }

            // This check repeats every frame past the limit, and the isAutoSwitching guard in
            // StartAutoSwitchToSimple stops new tweens while one is running.
            if (elapsedTime > timeToWait)
            {
                StartAutoSwitchToSimple();
            }

            // Pausing the game freezes the countdown toward the Simple switch, but the timer
            // delegate is still polled.
            if (isPause == false)
            {
                elapsedTime += Time.deltaTime;
            }
        }
    }

    private void OnResumedHandler()
    {
        isPause = false;
    }

    private void OnPauseHandler()
    {
        isPause = true;
    }

    public void UpdateDisplayText(string text)
    {
        mainTextMesh.SetText(text);
    }

    public void UpdateTimerText(float seconds)
    {
        timerTextMesh.SetText(DateTimeEx.SecondsToMinutesString(seconds));
    }

    public void UpdateIconSprite(tk2dSpriteData spriteData)
    {
        iconSprite.SetSprite(spriteData);
    }

    /// <summary>
    /// Resets every alpha first, so a pooled instance reused after an earlier fade starts visible;
    /// the background stays at half alpha.
    /// </summary>
    public void Show(Func<float> timerDelegate = null)
    {
        mainTextMesh.SetAlpha(1);
        timerTextMesh.SetAlpha(1);
        iconSprite.SetAlpha(1);
        bgSprite.SetAlpha(0.5f);

        gameObject.SetActive(true);
        if(timerDelegate == null)
        {
            UpdateResourceComponentPositions();
            timerTextMesh.SetAlpha(0);
            FadeOut();
        }
        else
        {
            // The timer path lays out for Complex mode and snaps there with duration 0, so there
            // is no slide on appear.
            UpdateComponentPositions();
            SwitchModeInternal(Mode.Complex, 0);
            timerFunction = timerDelegate;
            elapsedTime = 0f;
        }
    }

    /// <summary>
    /// The isInit flag keeps repeat calls from subscribing the handlers twice.
    /// </summary>
    public void Init()
    {
        if (isInit == false)
        {
            button.OnClick += OnTapHandler;
            GameManager.Instance.OnGameResumed += OnResumedHandler;
            GameManager.Instance.OnGamePaused += OnPauseHandler;
            isInit = true;
        }
    }

    /// <summary>
    /// A tap only matters in Simple mode. It slides back over one second and restarts the 3 second
    /// count.
    /// </summary>
    void OnTapHandler()
    {
        if (currentMode == Mode.Simple)
        {
            SwitchModeInternal(Mode.Complex, 1.0f);
            elapsedTime = 0f;
        }
    }

    public void StartAutoSwitchToSimple()
    {
        if (isAutoSwitching == false)
        {
            isAutoSwitching = true;
            SwitchModeInternal(Mode.Simple, 1.0f);
        }
    }

    void SwitchModeInternal(Mode mode, float duration)
    {
        var uiCamera = UIManager.Instance.leftCameraAnchor;
        var oriCamPos = -540f;
        // diff is how far the left camera anchor sits from -540; an anchor at -600 gives diff 60,
        // so Simple mode slides the background to -1150. Because of Mathf.Abs, an anchor at -480
        // gives the same diff.
        var diff = Mathf.Abs(uiCamera.transform.localPosition.x - oriCamPos);
        if (mode == Mode.Simple)
        {
            bgSprite.transform.DOLocalMoveX(-1090 - diff, duration)
                       .SetEase(Ease.InOutQuad);
            timerTextMesh.transform.DOLocalMoveX(-460f - diff, duration)
                          .SetEase(Ease.InOutQuad)
                          .OnComplete(() => { isAutoSwitching = false; });
            // The anchor changes at once and is not tweened, so the timer text can jump as it
            // starts sliding.
            timerTextMesh.anchor = TextAnchor.MiddleLeft;
            mainTextMesh.gameObject.SetActiveWithCheck(false);
        }
        else if (mode == Mode.Complex)
        {
            // In Complex mode the main text comes back, and the timers reset, only when the
            // background slide finishes.
            bgSprite.transform.DOLocalMoveX(0f, duration)
                        .SetEase(Ease.InOutQuad)
                        .OnComplete(() =>
            {
                mainTextMesh.gameObject.SetActiveWithCheck(true);
                elapsedTime = 0f;
                isAutoSwitching = false;
            });

            timerTextMesh.transform.DOLocalMoveX(510f + diff, duration)
                          .SetEase(Ease.InOutQuad);
            timerTextMesh.anchor = TextAnchor.MiddleRight;
        }
        currentMode = mode;
    }

    /// <summary>
    /// Layout for messages with no timer: icon and text are shifted left by the same camera diff,
    /// and the timer is hidden by the caller's alpha 0.
    /// </summary>
    void UpdateResourceComponentPositions()
    {
        var uiCamera = UIManager.Instance.leftCameraAnchor;
        var oriCamPos = -540f;
        var diff = Mathf.Abs(uiCamera.transform.localPosition.x - oriCamPos);
        iconSprite.transform.SetPositionX(-505f - diff);
        bgSprite.transform.SetPositionX(-1090 - diff);
        mainTextMesh.transform.SetPositionX(-460f - diff);
        mainTextMesh.gameObject.SetActiveWithCheck(true);
    }

    void UpdateComponentPositions()
    {
        // The text is rebuilt first so its mesh matches the current string before the layout is
        // measured.
        mainTextMesh.ForceBuild();
        var uiCamera = UIManager.Instance.leftCameraAnchor;
        var oriCamPos = -540f;
        var diff = Mathf.Abs(uiCamera.transform.localPosition.x - oriCamPos);
        iconSprite.transform.SetPositionX(-505f - diff);
        mainTextMesh.transform.SetPositionX(-460f - diff);
        var timerOffset = 510 + diff;
        // The timer is right-anchored at 510 + diff plus its own estimated width; with diff 0 and
        // a width of 80 it lands at x = 590.
        var timerWidth = timerTextMesh.GetEstimatedMeshBoundsForString(timerTextMesh.text).size.x;
        timerTextMesh.anchor = TextAnchor.MiddleRight;
        timerTextMesh.transform.SetPositionX(timerOffset + timerWidth);
    }

    void FadeOut()
    {
        // Only the main text's fade returns the object to the pool. All four fades share
        // fadeOutTime, so they end together.
        mainTextMesh.DOToAlpha(0, fadeOutTime)
                    .OnComplete(() =>
        {
            gameObject.SetActive(false);
            pooledObject.ReturnObject();
        });
        timerTextMesh.DOToAlpha(0, fadeOutTime);
        iconSprite.DOToAlpha(0, fadeOutTime);
        bgSprite.DOToAlpha(0, fadeOutTime);
    }
}
