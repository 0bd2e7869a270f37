/*
 * Drives a button that swaps between two child UIs depending on which monthly event is active,
 * shows a skill-point badge, and animates an expandable message bar. King-mount stat changes
 * recompute whether the message is wanted. A single coroutine then waits for popups to clear
 * before applying that choice, while a click hides the message at once. Show and hide run as
 * DOTween sequences that resize the sliced background between a fixed collapsed width and a target
 * width measured from the monster health bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class AncientScarabButton : SpriteButton {

	public GameObject prepareUI;
	public GameObject awakenUI;

	public AlertIcon alertIcon;
	public tk2dTextMesh alertText;

	[Space(10f)]
    public GameObject awakenMsgContainer;
    public tk2dSlicedSprite slicedBg;
    public tk2dTextMesh awakenText;

    private const float spriteOffsetX = 8f;

    private bool isMsgShown;
    private bool shouldMsgBeShown;
    private bool isWaitingRoutineRunning;
    private bool isPlaying;

    private Sequence currentSequence;

    private float minDimensionsX = 113f;
    public float targetDimensionsX = 627f;

    protected override void Awake()
    {
        base.Awake();

        MonoSingleton<EventsManager>.Instance.OnEventLoaded += EventLoadedHandler;
        MonoSingleton<EventsManager>.Instance.OnEventUpdated += EventLoadedHandler;

		MonoSingleton<MonthlyLevelManager>.Instance.OnInit += UpdateAlertText;
        
        MonoSingleton<GlobalStatSystem>.Instance.OnStatsChanged += OnStatChangedHandler;

        // A click clears the wanted state and hides the message right away, without waiting for
        // popups.
        OnClick += InternalOnClickHandler;
    }

    public void Init()
    {
		targetDimensionsX = CalculateTargetDimensionX();

		// Snaps to the collapsed look, then plays a hide so isMsgShown is false and the container
		// ends inactive.
		SetAwakenMsgState(false);
		ToggleAwakenMessage(false);
    }

    public void OnStatChangedHandler(Stat.Type type)
    {
        if (type == Stat.Type.KingMountCreature)
        {
            CheckKingMountAwakenable();

            // Only one waiting routine runs at a time; later stat changes just update
            // shouldMsgBeShown, and that routine applies the latest value when it resumes.
            if (!isWaitingRoutineRunning)
            {
                // Started on the UIManager because Unity cannot start a coroutine on an inactive
                // GameObject, and this button can be inactive.
                MonoSingleton<UIManager>.Instance.StartCoroutine(WaitUntilNoPopupsToUpdate());
            }
        }
    }

    public void UpdateMsgUI()
    {
        // Acts only on a mismatch, so repeated calls do not restart an animation already heading
        // the right way.
        if (shouldMsgBeShown != isMsgShown )
        {
            ToggleAwakenMessage(shouldMsgBeShown);
        }
    }

    private void InternalOnClickHandler()
    {
        shouldMsgBeShown = false;
        UpdateMsgUI();
    }

    private IEnumerator WaitUntilNoPopupsToUpdate()
    {
        isWaitingRoutineRunning = true;

        // Waits while a popup is on the stack and the button is active, resuming once the stack is
        // empty or the button is hidden.
        yield return new WaitWhile(() => MonoSingleton<PopUpManager>.Instance.PeekStack() != null &&
                                         MonoSingleton<UIManager>.Instance.ancientScarabButton.gameObject.activeSelf);

        UpdateMsgUI();

        isWaitingRoutineRunning = false;
    }

    private void CheckKingMountAwakenable()
    {
        // For example, 3 collected points and no mount give true, while 0 points or an existing
        // mount give false.
        if (MonoSingleton<MonthlySkillManager>.Instance.MonthlyCollectedSkillPoints > 0 &&
            !MonoSingleton<KingMountManager>.Instance.HasKingMount)
        {
            shouldMsgBeShown = true;
        }
        else
        {
            shouldMsgBeShown = false;
        }
    }

	public void UpdateAlertText()
	{
		// The badge appears only for a positive count, but the text is set in both branches so it
		// never shows a stale number.
		if (MonoSingleton<MonthlySkillManager>.Instance.SkillPoints > 0)
		{
			ToggleAlertIcon(true);

			alertText.SetText(MonoSingleton<MonthlySkillManager>.Instance.SkillPoints.ToString());
		}
		else
		{
			ToggleAlertIcon(false);

			alertText.SetText(MonoSingleton<MonthlySkillManager>.Instance.SkillPoints.ToString());

		}
	}

	void ToggleAlertIcon(bool isActive)
	{
		alertIcon.gameObject.SetActiveWithCheck(isActive);
	}

    void EventLoadedHandler()
    {
		// MONTHLY_GENE is checked first and wins if both are active; if neither is, both UIs stay
		// as they were.
		if (MonoSingleton<EventsManager>.Instance.CheckIsEventActive("MONTHLY_GENE",true))
		{
			ShowPrepareUI();
		}
		else if (MonoSingleton<EventsManager>.Instance.CheckIsEventActive("MONTHLY",true))
		{
			ShowAwakenUI();
		}
    }

	private void ShowPrepareUI()
	{
		prepareUI.SetActive(true);
		awakenUI.SetActive(false	);
	}

	private void ShowAwakenUI()
	{
		prepareUI.SetActive(false);
		awakenUI.SetActive(true);
		
	}

	#region Block Msg
	public void ToggleAwakenMessage(bool isActive)
    {
        if (isActive)
        {
            PlayShowAwaken();
        }
        else
        {
            PlayHideAwaken();
        }

        // Recorded before the animation ends, so a message mid-animation already counts as being
        // in its new state.
        isMsgShown = isActive;
    }

    private float CalculateTargetDimensionX()
    {
		// Width spans from the background's x to the bar's right end plus 8; e.g. bar at x 100,
		// width 500, background at x -20 gives 600 + 20 + 8 = 628.
		var endX = ( MonoSingleton<UIManager>.Instance.monsterHealthBar.slicedSpriteBar.transform.position.x + MonoSingleton<UIManager>.Instance.monsterHealthBar.slicedSpriteBar.dimensions.x);
        var dimensionsX = endX - MonoSingleton<UIManager>.Instance.ancientScarabButton.slicedBg.transform.position.x + spriteOffsetX;

        return dimensionsX;
    }

    private void SetAwakenMsgState(bool isActive)
    {
        awakenText.SetAlpha(isActive ? 1 : 0);
        slicedBg.SetDimensionX(isActive ? targetDimensionsX : minDimensionsX);
        
        awakenMsgContainer.SetActive(isActive);
    }

    private void PlayShowAwaken()
    {
        // Killing the old sequence keeps an unfinished hide's OnComplete from deactivating the
        // container after this show starts.
        KillCurrentSequence();

        awakenMsgContainer.SetActiveWithCheck(true);

        isPlaying = true;

        currentSequence = ShowSequence().Play();

        currentSequence.OnComplete(() =>
        {
            isPlaying = false;
        });
    }

    private void PlayHideAwaken()
    {
        KillCurrentSequence();

        isPlaying = true;

        currentSequence = HideSequence().Play();

        currentSequence.OnComplete(() =>
        {
            awakenMsgContainer.SetActiveWithCheck(false);
            isPlaying = false;
        });
    }

    private void KillCurrentSequence()
    {
        if(currentSequence != null)
        {
            currentSequence.Kill();
            currentSequence = null;
        }
    }

    private Sequence ShowSequence()
    {
        awakenText.SetAlpha(0);
        slicedBg.SetDimensionX(minDimensionsX);
        slicedBg.SetAlpha(0);

        // The background fades in over 0.1s while the width grows and the text fades in over 0.5s
        // from the same start.
        var sequence = DOTween.Sequence();
        sequence.Append(slicedBg.DOToAlpha(1, 0.1f));
        sequence.Join(BackgroundTween(targetDimensionsX, 0.5f));
        sequence.Join(awakenText.DOToAlpha(1, 0.5f).SetEase(Ease.InCubic));

        return sequence;
    }

    private Sequence HideSequence()
    {
        awakenText.SetAlpha(1);
        slicedBg.SetDimensionX(targetDimensionsX);

        var sequence = DOTween.Sequence();       
        // Text fades over 0.1s alongside a 0.5s shrink, then the background fades after the
        // shrink, 0.6s in all.
        sequence.Append(awakenText.DOToAlpha(0, 0.1f));
        sequence.Join(BackgroundTween(minDimensionsX, 0.5f));
        sequence.Append(slicedBg.DOToAlpha(0, 0.1f));

        return sequence;
    }

    private Tween BackgroundTween(float target, float duration)
    {
        return slicedBg.DODimensionsX(target, duration);
    }
    #endregion
}
