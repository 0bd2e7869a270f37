/*
 * Base for popups that start hidden. ShowPopUp registers handlers, enables the buttons now or
 * after a delay, and activates the object. It then pushes the popup onto PopUpManager's stack and
 * plays a short scale-in. HidePopUp reverses this and raises OnPopUpHidden. The isShown flag keeps
 * Awake from hiding a popup that is being shown and makes repeated hides do nothing.
 */
using System;
using UnityEngine;
using DG.Tweening;

// A screen shown over the game. It starts hidden; ShowPopUp puts it on the PopUpManager's stack and HidePopUp takes it off.
public class PopUp : MonoBehaviour
{
    private const float ButtonsEnablingDelay = 0.5f;
    private const float ShowTweenDuration = 0.2f;

    public SpriteButton closeButton;

    // The dimmed backdrop behind the popup: touching it cancels a cancellable popup.
    public tk2dUIItem overlay;

    public bool delayButtonsEnabling;

    public bool isCancellable = true;

    [NonSerialized]
    public bool isInit;

    private bool isShown;

    public event Action<PopUp> OnPopUpHidden;

    protected virtual void Awake()
    {
        // ShowPopUp sets isShown before activating, so an Awake triggered by that activation
        // leaves the popup visible.
        if (!isShown)
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void Start()
    {
        Init();
    }

    /// <summary>
    /// Returns true only on the first call, so overriding classes can run their one-time setup on
    /// that result.
    /// </summary>
    public virtual bool Init()
    {
        if (isInit)
        {
            return false;
        }
        isInit = true;
        if (closeButton != null)
        {
            closeButton.OnClick += CloseButtonClickHandler;
        }
        if (overlay != null)
        {
            overlay.OnClick += OverlayClickHandler;
        }
        return true;
    }

    public virtual void ShowPopUp(bool isSilent = false)
    {
        // Init is called here because Start may not have run yet on a popup shown right after
        // creation.
        Init();
        isShown = true;
        if (delayButtonsEnabling)
        {
            DisableButtons();
            DOVirtual.DelayedCall(ButtonsEnablingDelay, () =>
            {
                // A popup hidden before the delay ends keeps its buttons disabled.
                if (isShown)
                {
                    EnableButtons();
                }
            });
        }
        else
        {
            EnableButtons();
        }
        PrepareBeforeShowPopUp();
        gameObject.SetActive(true);
        PopUpManager.Instance.AddToStack(this);
        if (!isSilent)
        {
            // Finishes any running scale tween first, so the new tween starts from the 0.9 scale
            // set next.
            transform.DOComplete();
            transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            transform.DOScale(Vector3.one, ShowTweenDuration).SetEase(Ease.OutBack);
        }
    }

    public virtual void HidePopUp(bool isSilent = false)
    {
        if (!isShown)
        {
            return;
        }
        isShown = false;
        // Completes the scale-in so a popup reopened later does not resume a half-finished tween.
        transform.DOComplete();
        PopUpManager.Instance.RemoveFromStack(this);
        gameObject.SetActive(false);
        if (OnPopUpHidden != null)
        {
            OnPopUpHidden(this);
        }
    }

    public virtual void CancelPopUp()
    {
        // Cancelling runs the close handler, so overrides of it also cover overlay taps.
        CloseButtonClickHandler();
    }

    protected virtual void CloseButtonClickHandler()
    {
        HidePopUp();
    }

    protected virtual void OverlayClickHandler()
    {
        if (isCancellable)
        {
            CancelPopUp();
        }
    }

    protected virtual void PrepareBeforeShowPopUp()
    {
    }

    public virtual void EnableButtons()
    {
        if (closeButton != null)
        {
            closeButton.IsEnabled = true;
        }
    }

    public virtual void DisableButtons()
    {
        if (closeButton != null)
        {
            closeButton.IsEnabled = false;
        }
    }
}
