/*
 * Drives an idol-quest button's icon and effects from quest state held by IdolQuestManager and
 * MissionManager. While the last idol quest is not completed, Init builds a quest-to-icon lookup,
 * loads a sprite collection by name, picks the empty or full sprite for the current quest, and
 * subscribes to manager events. Each sub-mission target completion on the active quest plays a
 * one-shot glow and rechecks the completion count. At five or more it switches to the full sprite
 * and turns on the lasting glow. Receiving a new quest resets the icon and plays a delayed
 * punch-scale, and completing the active quest unsubscribes the mission handlers.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class IdolQuestSpriteButton : SpriteButton
{
	[Space(5f)]
	public tk2dSprite buttonSprite;

	public GameObject glowObject;

	public ParticleSystem oneGlowParticleSystem;

	public List<IdolQuestIconUI> idolQuestList;

	public string idolQuestSpriteCollectionName = "IdolQuest_SpriteCollection";

	/// <summary>
	/// Filled by Init from idolQuestList. Add throws on a duplicate key, so each list entry needs a
	/// distinct currentIdolQuest, and a second Init call would throw on the first key.
	/// </summary>
	public Dictionary<IdolQuestManager.IdolQuests, IdolQuestIconUI> iconDictionary = new Dictionary<IdolQuestManager.IdolQuests, IdolQuestIconUI>();

	private tk2dSpriteCollectionData spriteCollection;

	/// <summary>
	/// There is one flag per quest event source. AssignDelegates runs from Init and again on every
	/// received quest, so these flags stop it from subscribing the same handlers twice.
	/// RemoveDelegates clears them.
	/// </summary>
	private bool hasAddedGoldenRayDelegate;

	private bool hasAddedBurrowerCrabDelegate;

	private bool hasAddedMiniCrabDelegate;

	/// <summary>
	/// Set while OnObtainEffectRoutine is running, so repeated quest receipts during its wait do
	/// not start a second punch effect.
	/// </summary>
	private bool hasCalledOnObtainEffectRoutine;

	public override bool IsEnabled
	{
		get
		{
			return base.IsEnabled;
		}
		set
		{
			base.IsEnabled = value;
		}
	}

	protected override void UIItemClickHandler(tk2dUIItem uiItem)
	{
		base.UIItemClickHandler(uiItem);
	}

	public void Init()
	{
		foreach (IdolQuestIconUI idolQuest in idolQuestList)
		{
			iconDictionary.Add(idolQuest.currentIdolQuest, idolQuest);
		}
		if (!MonoSingleton<IdolQuestManager>.Instance.IsLastIdolQuestCompleted)
		{
			DebugEx.EditorLog("Init idol quest button");
			// A failed load is only logged, and execution continues with a null collection.
			spriteCollection = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>(idolQuestSpriteCollectionName);
			if (spriteCollection == null)
			{
				DebugEx.EditorLogError("Error sprite collection data load failed");
			}
			if (MonoSingleton<IdolQuestManager>.Instance.ActiveMainMission != null)
			{
				// Five or more completed sub-missions on the active quest show the full sprite
				// with glow, and fewer show the empty sprite. With no active main mission the
				// sprite is left unchanged.
				if (MonoSingleton<MissionManager>.Instance.GetIdolEventMissionQuest(MonoSingleton<IdolQuestManager>.Instance.ActiveMainMission.IdolQuest).SubMissionCompletionCount >= 5)
				{
					SwitchIconToComplete();
				}
				else
				{
					SwitchIcon();
				}
			}
			AssignDelegates();
			// Handlers run in subscription order, so on receipt the sprite is reset before
			// AssignDelegates subscribes to the new quest's mission events.
			MonoSingleton<IdolQuestManager>.Instance.OnReceiveIdolQuest += InitIconOnQuestObtained;
			MonoSingleton<IdolQuestManager>.Instance.OnReceiveIdolQuest += AssignDelegates;
			MonoSingleton<IdolQuestManager>.Instance.OnActiveIdolQuestComplete += RemoveDelegates;
		}
	}

	/// <summary>
	/// The parameter only matches the OnReceiveIdolQuest signature, and the quest is read from
	/// CurrentIdolQuest instead. Quests other than the three cases subscribe nothing.
	/// </summary>
	public void AssignDelegates(IdolQuestManager.IdolQuests dummy = IdolQuestManager.IdolQuests.None)
	{
		switch (MonoSingleton<IdolQuestManager>.Instance.CurrentIdolQuest)
		{
		case IdolQuestManager.IdolQuests.GoldenRayIdol:
			if (!hasAddedGoldenRayDelegate)
			{
				MonoSingleton<MissionManager>.Instance.goldenRayIdolQuest.OnSubMissionTargetComplete += GlowOneShot;
				MonoSingleton<MissionManager>.Instance.goldenRayIdolQuest.OnSubMissionTargetComplete += CheckIfNeedToSwitchToComplete;
				hasAddedGoldenRayDelegate = true;
			}
			break;
		case IdolQuestManager.IdolQuests.BurrowerCrabIdol:
			if (!hasAddedBurrowerCrabDelegate)
			{
				MonoSingleton<MissionManager>.Instance.burrowerCrabIdolQuest.OnSubMissionTargetComplete += GlowOneShot;
				MonoSingleton<MissionManager>.Instance.burrowerCrabIdolQuest.OnSubMissionTargetComplete += CheckIfNeedToSwitchToComplete;
				hasAddedBurrowerCrabDelegate = true;
			}
			break;
		case IdolQuestManager.IdolQuests.MiniCrabIdol:
			if (!hasAddedMiniCrabDelegate)
			{
				MonoSingleton<MissionManager>.Instance.evmevanMiniCrabIdolQuest.OnSubMissionTargetComplete += GlowOneShot;
				MonoSingleton<MissionManager>.Instance.evmevanMiniCrabIdolQuest.OnSubMissionTargetComplete += CheckIfNeedToSwitchToComplete;
				hasAddedMiniCrabDelegate = true;
			}
			break;
		}
	}

	/// <summary>
	/// Unsubscribes from every quest whose flag is set, not only the current one. It then resets
	/// those flags so the next quest can subscribe again.
	/// </summary>
	public void RemoveDelegates()
	{
		if (hasAddedGoldenRayDelegate)
		{
			MonoSingleton<MissionManager>.Instance.goldenRayIdolQuest.OnSubMissionTargetComplete -= GlowOneShot;
			MonoSingleton<MissionManager>.Instance.goldenRayIdolQuest.OnSubMissionTargetComplete -= CheckIfNeedToSwitchToComplete;
			hasAddedGoldenRayDelegate = false;
		}
		if (hasAddedBurrowerCrabDelegate)
		{
			MonoSingleton<MissionManager>.Instance.burrowerCrabIdolQuest.OnSubMissionTargetComplete -= GlowOneShot;
			MonoSingleton<MissionManager>.Instance.burrowerCrabIdolQuest.OnSubMissionTargetComplete -= CheckIfNeedToSwitchToComplete;
			hasAddedBurrowerCrabDelegate = false;
		}
		if (hasAddedMiniCrabDelegate)
		{
			MonoSingleton<MissionManager>.Instance.evmevanMiniCrabIdolQuest.OnSubMissionTargetComplete -= GlowOneShot;
			MonoSingleton<MissionManager>.Instance.evmevanMiniCrabIdolQuest.OnSubMissionTargetComplete -= CheckIfNeedToSwitchToComplete;
			hasAddedMiniCrabDelegate = false;
		}
	}

	public void ActivateGlow(bool active)
	{
		glowObject.SetActiveWithCheck(active);
	}

	public void DisableGlow()
	{
		glowObject.SetActiveWithCheck(false);
	}

	public void GlowOneShot()
	{
		// Stopping first restarts the burst when an earlier one is still playing.
		if (oneGlowParticleSystem.isPlaying)
		{
			oneGlowParticleSystem.Stop();
		}
		oneGlowParticleSystem.Play();
		DebugEx.EditorLog("Glow one shot");
	}

	private void InitIconOnQuestObtained(IdolQuestManager.IdolQuests currentIdolQuest)
	{
		DisableGlow();
		if (iconDictionary.ContainsKey(currentIdolQuest))
		{
			buttonSprite.SetSprite(spriteCollection, iconDictionary[currentIdolQuest].emptySpriteId);
		}
		if (!hasCalledOnObtainEffectRoutine)
		{
			StartCoroutine(OnObtainEffectRoutine());
		}
	}

	private IEnumerator OnObtainEffectRoutine()
	{
		DebugEx.EditorLog("Has called obtain effect routine");
		hasCalledOnObtainEffectRoutine = true;
		// Waits until the button's own GameObject is active and then 1.8 seconds. It then punches
		// the scale by 0.5 on x and y over 0.5 seconds, with vibrato 3 and elasticity 0.3.
		yield return new WaitUntil(() => base.gameObject.activeSelf);
		yield return new WaitForSeconds(1.8f);
		buttonSprite.transform.DOPunchScale(new Vector3(0.5f, 0.5f), 0.5f, 3, 0.3f);
		// The flag is cleared right after the punch starts, so a later quest receipt can run the
		// effect again.
		hasCalledOnObtainEffectRoutine = false;
		DebugEx.EditorLog("End called obtain effect routine");
	}

	private void CheckIfNeedToSwitchToComplete()
	{
		if (MonoSingleton<IdolQuestManager>.Instance.ActiveMainMission != null)
		{
			var idolEventMissionQuest = MonoSingleton<MissionManager>.Instance.GetIdolEventMissionQuest(MonoSingleton<IdolQuestManager>.Instance.ActiveMainMission.IdolQuest);
			if (idolEventMissionQuest.SubMissionCompletionCount >= 5)
			{
				SwitchIconToComplete();
			}
		}
	}

	private void SwitchIconToComplete()
	{
		SwitchIcon(true);
		ActivateGlow(true);
	}

	/// <summary>
	/// Reads the current quest itself, so a quest missing from iconDictionary leaves the sprite
	/// unchanged.
	/// </summary>
	private void SwitchIcon(bool complete = false)
	{
		IdolQuestManager.IdolQuests currentIdolQuest = MonoSingleton<IdolQuestManager>.Instance.CurrentIdolQuest;
		if (iconDictionary.ContainsKey(currentIdolQuest))
		{
			if (!complete)
			{
				buttonSprite.SetSprite(spriteCollection, iconDictionary[currentIdolQuest].emptySpriteId);
			}
			else
			{
				buttonSprite.SetSprite(spriteCollection, iconDictionary[currentIdolQuest].fullSpriteID);
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected virtual void OnDestroy()
	{
		StopCoroutine(OnObtainEffectRoutine());
	}
}
