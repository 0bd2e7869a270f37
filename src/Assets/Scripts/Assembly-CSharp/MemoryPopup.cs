/*
 * Fills a Memory-type monthly skill popup with one attribute row per skill stat, hiding any row
 * that has no stat at its index. It also sets the two trigger-count labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MemoryPopup : MiniPopup
{
	[Header("Memory")]
	public List<AttributeItemUi> attributeList;

	public SpriteTextGroupUI factor1;

	public SpriteTextGroupUI factor2;

	public void UpdateUI(MonthlySkillManager.MonthlySkill skill)
	{
		// Skills of any other type leave the popup untouched.
		if (skill.SkillType != MonthlySkillSettings.SkillType.Memory)
		{
			return;
		}
		MonthlySkillManager.MonthlyMultiLevelSkill monthlyMultiLevelSkill = skill as MonthlySkillManager.MonthlyMultiLevelSkill;
		for (int i = 0; i < attributeList.Count; i++)
		{
			if (monthlyMultiLevelSkill.SkillStats.HasIndex(i) && monthlyMultiLevelSkill.SkillStats[i] != null)
			{
				Stat stat = monthlyMultiLevelSkill.SkillStats[i];
				int amount = monthlyMultiLevelSkill.SkillStats[i].amount;
				string name = stat.GetName();
				string descriptionFormat = Stat.GetDescriptionFormat(monthlyMultiLevelSkill.SkillStats[i].type);
				// Example: name Attack with amount 10 gives "Attack ", then the name color code,
				// "+10%", and the white color code.
				attributeList[i].title.SetText(string.Format("{0} {2}+{1}%{3}", name, amount, MonoSingleton<ColorSettingManager>.Instance.uiNameColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
				// Fills the stat's description format with the level amount at the same index,
				// passing the white code for both color slots.
				attributeList[i].number.SetText(string.Format(descriptionFormat, monthlyMultiLevelSkill.GetLevelStatAmounts()[i], Color.white.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
				attributeList[i].SetActive(true);
			}
			else
			{
				attributeList[i].SetActive(false);
			}
		}
		// Reads indices 0 and 1 of MemoryTriggersCount, so a count of 3 shows as "x3".
		factor1.amountText.SetText(string.Format("x{0}", MonoSingleton<MonthlySkillManager>.Instance.MemoryTriggersCount[0]));
		factor2.amountText.SetText(string.Format("x{0}", MonoSingleton<MonthlySkillManager>.Instance.MemoryTriggersCount[1]));
	}

	/// <summary>
	/// This empty override replaces the base measurement that Awake triggers. Dimensions, borders
	/// and PointerDis therefore stay at their defaults for this popup.
	/// </summary>
	protected override void Init()
	{
	}
}
