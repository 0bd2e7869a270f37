/*
 * Asks for a player name in a pop-up whose content is placed at y 1400 on show, tweened down to 0,
 * and tweened back up before hiding. The close button acts as the confirm step: each edit to the
 * input enables it only for non-blank text. A click then either shows the message object when the
 * profanity check flags the name, or closes the pop-up, stores the trimmed name and refreshes the
 * displayed name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class WelcomeMessagePopUp : PopUp
{
    public Transform contentTransform;
    public InputField nameInputField;
    public Canvas nameInputCanvas;
    public GameObject messageTextObj;

    public override bool Init()
    {
        if(base.Init())
        {
            nameInputCanvas.worldCamera = UIManager.Instance.uiCamera;
            nameInputField.onValueChanged.AddListener(a => {
                PlayerNameInputFieldValueChanged(); });
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void ShowPopUp(bool isSilent = false)
    {
        base.ShowPopUp(isSilent);

        contentTransform.SetPositionY(1400);
        contentTransform.DOMoveY(0, 1).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // Focus waits for the slide-in tween to finish, so the input is selected once it is in
            // place.
            nameInputField.Select();
        });
    }

    public override void HidePopUp(bool isSilent = false)
    {
        contentTransform.DOMoveY(1400, 1).SetEase(Ease.InBack).OnComplete(() => 
        {
            // The base hide runs only after the slide-out tween completes, and always
            // non-silently.
            base.HidePopUp(false);
        });
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        closeButton.IsEnabled = false;
        messageTextObj.SetActiveWithCheck(false);
    }

    protected override void CloseButtonClickHandler()
    {
        // Blank or whitespace-only input does nothing; for example "  " trims to length 0.
        if (nameInputField.text.Trim().Length > 0)
        {
            if (ProfanityChecker.Instance.CheckProfanity(nameInputField.text))
            {
                messageTextObj.SetActiveWithCheck(true);
            }
            else
            {
                messageTextObj.SetActiveWithCheck(false);

                base.CloseButtonClickHandler();

                // The stored name is trimmed, while the profanity check above was given the
                // untrimmed text.
                PlayerSystem.Instance.ChangeName(nameInputField.text.Trim());
                UIManager.Instance.UpdatePlayerName(PlayerSystem.Instance.Name);
                closeButton.IsEnabled = false;
            }

        }
    }

    private void PlayerNameInputFieldValueChanged()
    {
        if (nameInputField.text.Trim().Length > 0)
            closeButton.IsEnabled = true;
        else
            closeButton.IsEnabled = false;
    }
}
