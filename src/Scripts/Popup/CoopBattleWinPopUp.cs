/*
 * Shows the coop victory dialog: helper rows, an animated exp gain, and the choice to finish or
 * watch an ad for another battle. Init builds four helper rows once, and each showing fills them
 * from CoopManager. ShowPopUp runs an entrance sequence. When it completes, the pooled exp is
 * applied, a chest is added per level gained, the rewards are shown, the exp bar is animated, the
 * game is saved and the buttons are enabled. The ad path requests a video and then asks the server
 * to start a new coop battle.
 */
using System;
using System.Collections.Generic;
using Evmevan;
using DG.Tweening;
using UnityEngine;

public class CoopBattleWinPopUp : PopUp
{
	private const float ITEM_GAP = 210f;

	private const int HELPER_COUNT = 4;

	public tk2dUIProgressBar playerExpProgressBar;

	public Transform playerExpBarChestTransform;

	public tk2dTextMesh playerExpText;

	public tk2dTextMesh playerRankText;

	public tk2dTextMesh playerExpRewardText;

	public tk2dTextMesh playerContributionRewardText;

	public SpriteButton doneButton;

	public SpriteButton watchAdButton;

	public Transform coopHelperListTransform;

	public GameObject listItemPrefab;

	public Transform mainFrameTransform;

	public Transform victoryTitle;

	public ParticleSystem victoryParticles;

	public float victoryStartY;

	public float victoryEndY;

	public float tweenMoveSpeed = 1000f;

	public float mainTransformStartY;

	public float mainTransformPauseY;

	public float mainTransformEndY;

	private List<CoopHelperListItem> coopHelperItems = new List<CoopHelperListItem>();

	public override bool Init()
	{
		if (base.Init())
		{
			coopHelperListTransform.ClearChildren();
			for (int i = 0; i < HELPER_COUNT; i++)
			{
				GameObject listItemObject = Instantiate(listItemPrefab);
				CoopHelperListItem listItem = listItemObject.GetComponent<CoopHelperListItem>();
				listItem.transform.SetParent(coopHelperListTransform);
				// Rows stack downward 210 units apart, so row 3 sits at y = -630.
				listItem.transform.localPosition = new Vector3(0f, i * -ITEM_GAP, 0f);
				listItemObject.SetActiveWithCheck(active: false);
				coopHelperItems.Add(listItem);
			}
			doneButton.OnClick += DoneButtonClickHandler;
			watchAdButton.OnClick += WatchAdButtonClickHandler;
			return true;
		}
		return false;
	}

	private void WatchAdButtonClickHandler()
	{
		// When offline, no ad is requested. Both buttons are re-enabled and the internet-required
		// popup is shown.
		if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			watchAdButton.IsEnabled = true;
			doneButton.IsEnabled = true;
			MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.INTERNET_REQUIRED);
			return;
		}
		// Both buttons stay disabled while the ad and server call are pending. ShowVideoAdCallback
		// re-enables them on failure.
		watchAdButton.IsEnabled = false;
		doneButton.IsEnabled = false;
		MonoSingleton<UIManager>.Instance.ShowProcessingOverlay();
		MonoSingleton<AdManager>.Instance.ShowVideoAds("YOUR_AD_PLACEMENT_ID", ShowVideoAdCallback);
	}

	private void DoneButtonClickHandler()
	{
		MonoSingleton<CoopGameManager>.Instance.LeaveCoopMode();
		HidePopUp(isSilent: true);
	}

	public override void CancelPopUp()
	{
		// Cancelling acts only once the done button is enabled, that is after the entrance
		// sequence and outside a pending ad request.
		if (doneButton.IsEnabled)
		{
			DoneButtonClickHandler();
		}
	}

	protected override void PrepareBeforeShowPopUp()
	{
		base.PrepareBeforeShowPopUp();
		for (int i = 0; i < HELPER_COUNT; i++)
		{
			// A row is shown only if both lists have index i. With two helpers and three tokens,
			// rows 0 and 1 appear and rows 2 and 3 are hidden.
			if (MonoSingleton<CoopManager>.Instance.CoopHelpersList.HasIndex(i) && MonoSingleton<CoopManager>.Instance.ThankTokens.HasIndex(i))
			{
				coopHelperItems[i].Init(MonoSingleton<CoopManager>.Instance.CoopHelpersList[i], MonoSingleton<CoopManager>.Instance.ThankTokens[i]);
				coopHelperItems[i].gameObject.SetActiveWithCheck(active: true);
			}
			else
			{
				coopHelperItems[i].gameObject.SetActiveWithCheck(active: false);
			}
		}
		UpdatePlayerStats();
		playerExpRewardText.SetText(string.Empty);
		playerContributionRewardText.SetText(string.Empty);
		// These stay disabled until the entrance sequence's completion callback enables them.
		watchAdButton.IsEnabled = false;
		doneButton.IsEnabled = false;
	}

	public override void ShowPopUp(bool isSilent = false)
	{
		base.ShowPopUp(isSilent);
		victoryTitle.localScale = Vector3.one * 1e-05f;
		mainFrameTransform.SetLocalPositionY(mainTransformStartY);
		victoryTitle.SetLocalPositionY(victoryStartY);
		victoryParticles.Play();
		// The title scales in over 0.5s, then a 1s pause, then the frame moves to its pause Y and
		// then to its end Y. Join runs the title's move alongside that last frame move. Each move
		// lasts its distance divided by tweenMoveSpeed, so 1000 units at 1000 per second takes 1s.
		DOTween.Sequence().Append(victoryTitle.DOScale(Vector3.one, 0.5f).SetEase(Ease.InOutSine)).AppendInterval(1f)
			.Append(mainFrameTransform.DOLocalMoveY(mainTransformPauseY, (mainTransformPauseY - mainTransformStartY) / tweenMoveSpeed))
			.Append(mainFrameTransform.DOLocalMoveY(mainTransformEndY, (mainTransformEndY - mainTransformPauseY) / tweenMoveSpeed))
			.Join(victoryTitle.DOLocalMoveY(victoryEndY, (victoryEndY - victoryStartY) / tweenMoveSpeed))
			.OnComplete(delegate
			{
				// The level values are read after AddExp, so they describe the post-gain level.
				// The pool is reset once applied so the same exp is not added again.
				int pooledExp = MonoSingleton<CoopManager>.Instance.PooledExp;
				int levelsGained = MonoSingleton<CoopManager>.Instance.AddExp(pooledExp);
				int currentLevelExp = MonoSingleton<CoopManager>.Instance.CurrentLevelExp;
				int expToNextLevel = MonoSingleton<CoopManager>.Instance.ExpToNextLevel;
				MonoSingleton<CoopManager>.Instance.ResetPooledExp();
				MonoSingleton<CoopManager>.Instance.AddChest(levelsGained);
				// Any normal reptile kill selects CORAL_REPTILE; with none it is GUARDIAN.
				Monster.Type type = ((MonoSingleton<CoopManager>.Instance.NormalReptileKillCount != 0) ? Monster.Type.CORAL_REPTILE : Monster.Type.GUARDIAN);
				// Contribution is 20% of the monster exp with integer division. For example, 57 *
				// 20 / 100 = 11, which becomes 22 while the 2XEXP event is active. Here it is only
				// displayed.
				int contributionExp = FormulaCalculations.CalculateMonsterExp(MonoSingleton<CoopManager>.Instance.SelectedDifficulty, type) * 20 / 100;
				if (MonoSingleton<EventsManager>.Instance.CheckIsEventActive("2XEXP", true))
				{
					contributionExp *= 2;
				}
				playerExpRewardText.SetLanguageFormatText("ui_textformat_exp_plus_colored", "Game", pooledExp, MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor, Color.white);
				playerContributionRewardText.SetLanguageFormatText("ui_textformat_contribution_plus_colored", "Game", contributionExp, MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor, Color.white);
				// The bar ends at the post-gain fraction, such as 30 / 120 = 0.25.
				// UpdatePlayerStats runs after the animation so the texts match the bar.
				PlayGainExpEffect(levelsGained, (float)currentLevelExp / (float)expToNextLevel, UpdatePlayerStats);
				MonoSingleton<GameManager>.Instance.SaveGame(saveCoinsData: true);
				// A win from an ad-granted fight does not offer another ad.
				if (MonoSingleton<CoopGameManager>.Instance.IsAdFight)
				{
					watchAdButton.IsEnabled = false;
				}
				else
				{
					watchAdButton.IsEnabled = true;
					AnalyticsManager.SendDesignEvent("Ads:Coop:Shown");
				}
				doneButton.IsEnabled = true;
			});
		// The contribution is sent while the animation is still running, and its result is
		// ignored.
		MonoSingleton<CoopManager>.Instance.SendContribution(delegate(CoopManager.ServerResult result)
		{
		});
	}

	private void UpdatePlayerStats()
	{
		int currentLevelExp = MonoSingleton<CoopManager>.Instance.CurrentLevelExp;
		int expToNextLevel = MonoSingleton<CoopManager>.Instance.ExpToNextLevel;
		playerExpProgressBar.Value = (float)currentLevelExp / (float)expToNextLevel;
		playerExpText.SetLanguageFormatText("ui_textformat_expratio", "Game", currentLevelExp, expToNextLevel);
		playerRankText.SetLanguageFormatText("ui_textformat_rank_colored", "Game", MonoSingleton<CoopManager>.Instance.PlayerLevel, MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor, Color.white);
	}

	/// <summary>
	/// With no level-up, the bar tweens straight to the end value for (end - start) * 4 seconds, at
	/// least 1s. From 0.25 to 0.75 that takes 2s; from 0.25 to 0.35 it takes 0.4s, raised to 1s.
	/// Each level-up instead fills the bar, punches the chest, plays the rank-up effect, resets the
	/// bar to 0 and waits 0.1s. A final tween then fills to the end value over end * 2 seconds.
	/// </summary>
	private void PlayGainExpEffect(int levelUpCount, float progressBarEndValue, Action onCompleteCallback)
	{
		Sequence sequence = DOTween.Sequence();
		float fullBarDuration = 2f;
		float levelUpFullBarDuration = 2f;
		float startValue = playerExpProgressBar.Value;
		CoopRankUpEffect coopRankUpEffect = MonoSingleton<EffectsManager>.Instance.GetSceneEffect(EffectsManager.Effects.CoopRankUp) as CoopRankUpEffect;
		if (levelUpCount == 0)
		{
			float duration = (progressBarEndValue - startValue) * fullBarDuration * 2f;
			duration = Mathf.Max(duration, 1f);
			sequence.Append(DOTween.To(() => playerExpProgressBar.Value, delegate(float x)
			{
				playerExpProgressBar.Value = x;
			}, progressBarEndValue, duration));
		}
		else
		{
			// The first level-up fills only what remains of the bar, taking (1 - start) * 2
			// seconds.
			sequence.Append(DOTween.To(() => playerExpProgressBar.Value, delegate(float x)
			{
				playerExpProgressBar.Value = x;
			}, 1f, (1f - startValue) * levelUpFullBarDuration)).Append(playerExpBarChestTransform.DOPunchScale(new Vector3(1.1f, 1.1f, 1f), 0.3f, 1)).Append(coopRankUpEffect.GetEffectTween())
				.AppendCallback(delegate
				{
					playerExpProgressBar.Value = 0f;
				})
				.AppendInterval(0.1f);
			// Starts at 1 because the first level-up was handled above. Three level-ups give that
			// partial fill plus two full 2s fills.
			for (int i = 1; i < levelUpCount; i++)
			{
				sequence.Append(DOTween.To(() => playerExpProgressBar.Value, delegate(float x)
				{
					playerExpProgressBar.Value = x;
				}, 1f, 2f)).Append(playerExpBarChestTransform.DOPunchScale(new Vector3(1.1f, 1.1f, 1f), 0.3f, 1)).Append(coopRankUpEffect.GetEffectTween())
					.AppendCallback(delegate
					{
						playerExpProgressBar.Value = 0f;
					})
					.AppendInterval(0.1f);
			}
			sequence.Append(DOTween.To(() => playerExpProgressBar.Value, delegate(float x)
			{
				playerExpProgressBar.Value = x;
			}, progressBarEndValue, progressBarEndValue * fullBarDuration));
		}
		sequence.OnComplete(delegate
		{
			onCompleteCallback();
		});
	}

	private void ShowVideoAdCallback(AdManager.VideoAdResult result)
	{
		// SUCCESS, TIMEOUT and DISABLED all grant the new battle. DISABLED also shows the no-ads
		// message first.
		if (result == AdManager.VideoAdResult.SUCCESS || result == AdManager.VideoAdResult.TIMEOUT || result == AdManager.VideoAdResult.DISABLED)
		{
			if (result == AdManager.VideoAdResult.DISABLED)
			{
				MonoSingleton<UIManager>.Instance.DisplayGeneralMessagePopUp(Language.Get("ui_text_noads_title"), Language.Get("ui_text_noads_desc"), MonoSingleton<SpriteSettingManager>.Instance.internetRequiredSprite);
			}
			MonoSingleton<CoopManager>.Instance.EnterCoopBattle(MonoSingleton<CustomCreatureManager>.Instance.InitNewCoopHelper, delegate(CoopManager.ServerResult coopResult)
			{
				// Any non-success result re-enables both buttons so the player can retry or leave.
				// On success the popup is hidden instead.
				if (coopResult != CoopManager.ServerResult.SUCCESS)
				{
					watchAdButton.IsEnabled = true;
					doneButton.IsEnabled = true;
				}
				switch (coopResult)
				{
				case CoopManager.ServerResult.SUCCESS:
					// Marking the fight as ad-granted before restarting is what disables the ad
					// button on the next win.
					MonoSingleton<CoopGameManager>.Instance.TriggerAdFight();
					MonoSingleton<CoopGameManager>.Instance.RestartCoopMode();
					AnalyticsManager.SendDesignEvent("Coop:Start:Ads");
					HidePopUp(isSilent: true);
					break;
				case CoopManager.ServerResult.CHEATER:
					MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.CHEATER);
					MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
					break;
				case CoopManager.ServerResult.FEATURE_NOT_AVAILABLE:
					MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.ERROR);
					MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
					break;
				case CoopManager.ServerResult.NO_INTERNET:
					MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.INTERNET_REQUIRED);
					MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
					break;
				case CoopManager.ServerResult.VERSION_MISMATCH:
					// The dialog's button saves the game, opens the store page and quits the app.
					PluginAgent.Instance.callDialogBox(Language.Get("ui_dialog_update_title"), Language.Get("ui_dialog_update_message"), Language.Get("ui_text_ok"), delegate
					{
						MonoSingleton<GameManager>.Instance.SaveGame();
						UnityEngine.Application.OpenURL("migamecenter://details?gid=592197");
						UnityEngine.Application.Quit();
					});
					MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
					UnityEngine.Debug.Log("Version Outdated!");
					break;
				case CoopManager.ServerResult.FAILED:
					MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.ERROR);
					MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
					break;
				}
			});
			// Sent as soon as the server request is made, before its result is known.
			AnalyticsManager.SendDesignEvent("Ads:Coop:Watched");
		}
		else
		{
			// Any other ad result counts as a failure: the overlay is hidden, the buttons are
			// re-enabled and a generic error is shown.
			MonoSingleton<UIManager>.Instance.HideProcessingOverlay();
			watchAdButton.IsEnabled = true;
			doneButton.IsEnabled = true;
			MonoSingleton<UIManager>.Instance.DisplayGeneralMessagePopUp(Language.Get("ui_text_genericerror_title"), Language.Get("ui_text_genericerror_desc"), MonoSingleton<SpriteSettingManager>.Instance.internetRequiredSprite);
		}
	}
}
