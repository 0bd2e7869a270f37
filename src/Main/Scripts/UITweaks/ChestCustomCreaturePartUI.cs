/*
 * Shows one creature part revealed from a chest. UpdateItem sets the icon, lights the glow for the
 * part's rarity, fills one text line per stat bonus, and stores the rarity for the particle
 * methods. The reveal runs in order: HideItem starts that rarity's effect and shrinks the item
 * container to zero scale, then the sequence from RevealItem stops all effects and grows the
 * container back to full size. FadeInText tweens the stat lines to opaque, so they must first be
 * lowered, for example with SetTextAlpha(0), for a fade to be seen.
 */
using UnityEngine;
using DG.Tweening;

public class ChestCustomCreaturePartUI : MonoBehaviour
{
	public tk2dBaseSprite partSprite;
	public Transform itemContainerTransform;

	public GameObject commonGlow;
	public GameObject rareGlow;
	public GameObject legendaryGlow;

	public tk2dTextMesh[] statTexts;

	public ParticleSystem commonParticleSystem;
	public ParticleSystem rareParticleSystem;
	public ParticleSystem legendaryParticleSystem;

	/// <summary>
	/// Set by UpdateItem and read by PlayParticleSystem, so UpdateItem must run first; until then
	/// this holds the enum's default value.
	/// </summary>
	private CustomCreaturePartSettings.Rarity itemRarity;

	public void UpdateItem(CustomCreaturePartSettings partSettings)
	{
		// Assign part settings to the UI
		partSprite.SetSprite(partSettings.uiIconSprite);
		this.itemRarity = partSettings.rarity;

		// A rarity outside these three cases leaves all glows as they were.
		switch (itemRarity)
		{
			case CustomCreaturePartSettings.Rarity.Common:
				commonGlow.SetActiveWithCheck(true);
				rareGlow.SetActiveWithCheck(false);
				legendaryGlow.SetActiveWithCheck(false);
				break;
			case CustomCreaturePartSettings.Rarity.Rare:
				commonGlow.SetActiveWithCheck(false);
				rareGlow.SetActiveWithCheck(true);
				legendaryGlow.SetActiveWithCheck(false);
				break;
			case CustomCreaturePartSettings.Rarity.Legendary:
				commonGlow.SetActiveWithCheck(false);
				rareGlow.SetActiveWithCheck(false);
				legendaryGlow.SetActiveWithCheck(true);
				break;

		}

		// Bonus i goes into text slot i, and slots with no matching bonus are hidden. For example,
		// 3 texts and 2 bonuses show slots 0 and 1 and hide slot 2.
		for (int i = 0; i < statTexts.Length; i++) {
			if (partSettings.statBonus.HasIndex(i)) { // If has
				// A bonus with its own name shows that name; otherwise its generated description
				// is shown.
				if (partSettings.statBonus[i].HasName()) {
					statTexts[i].SetText(partSettings.statBonus[i].GetName(true), true); // Use custom stat name
				}
				else {
					statTexts[i].SetText(partSettings.statBonus[i].GetDescription(true, true), true); // Use stat description
				}
				statTexts[i].gameObject.SetActiveWithCheck(true);
			}
			else {
				statTexts[i].gameObject.SetActiveWithCheck(false);
			}
		}
	}

	public Tween FadeInText(float delay, float duration) {
		Sequence showSequence = DOTween.Sequence();

		for (int i = 0; i < statTexts.Length; i++) {
			// Every fade is inserted at the same time, so all lines fade together and the sequence
			// lasts delay plus duration.
			showSequence.Insert(delay, statTexts[i].DOToAlpha(1f, duration));
		}

		return showSequence;
	}

	public void SetTextAlpha(float alpha) {
		for (int i = 0; i < statTexts.Length; i++) {
			statTexts[i].SetAlpha(alpha);
		}
	}

	public void PlayParticleSystem() {
		switch (itemRarity)
		{
			case CustomCreaturePartSettings.Rarity.Common:
				commonParticleSystem.Play();
				break;
			case CustomCreaturePartSettings.Rarity.Rare:
				rareParticleSystem.Play();
				break;
			case CustomCreaturePartSettings.Rarity.Legendary:
				legendaryParticleSystem.Play();
				break;
		}
	}

	public void StopParticleSystem() {
		// Stops all three effects whatever the rarity, so it is safe to call after any
		// PlayParticleSystem.
		commonParticleSystem.Stop();
		rareParticleSystem.Stop();
		legendaryParticleSystem.Stop();
	}

	public void HideItem() {
		PlayParticleSystem();
		itemContainerTransform.localScale = Vector3.zero;
	}

	public Tween RevealItem(float duration) {
		// The callback runs at the sequence start, so effects stop as the container begins scaling
		// from the zero scale set by HideItem.
		return DOTween.Sequence()
			.AppendCallback(StopParticleSystem)
			.Append(itemContainerTransform.DOScale(Vector3.one, duration).SetEase(Ease.InOutSine));
	}
}
