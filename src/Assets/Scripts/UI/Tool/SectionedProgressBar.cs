/*
 * Draws a horizontal bar split into consecutive sections, each shown by its own sliced sprite
 * whose width grows as the value passes through that section's range. Section bounds are stored as
 * increasing upper limits between 0 and 1, scaled to pixels by maxWidth. SetSections lays out
 * separators and sprite origins, then fills the bar; setting Value later resizes the sprites.
 */
using System;
using UnityEngine;

public class SectionedProgressBar : MonoBehaviour {
    public tk2dSlicedSprite[] barSprites;

    [Range(0, 1f)]
    public float[] sections;

    public Transform[] separators;
    public float maxWidth;

    /// <summary>
    /// Fraction filled, clamped to 0..1; assigning it redraws the sprites at once.
    /// </summary>
    public float Value {
        get {
            return percent;
        }
        set {
            percent = Mathf.Clamp(value, 0f, 1f);
            UpdateSprites();
        }
    }
    private float percent;

    /// <summary>
    /// Copies the dividers and appends 1 as the final upper bound, so {0.3, 0.6} becomes {0.3, 0.6,
    /// 1}.
    /// </summary>
    public void SetDividers(float[] dividers) {
        sections = new float[dividers.Length + 1];
        for(int i = 0; i < dividers.Length; ++i) {
            sections[i] = dividers[i];
        }
        sections[sections.Length - 1] = 1f;
    }

    public void SetSections(float[] sections) {
        this.sections = sections;
        for(int i = 0; i < separators.Length; ++i) {
            // Only the internal boundaries get a separator; the last section ends at full width,
            // so extra separators are hidden.
            if(i < sections.Length - 1) {
                separators[i].SetLocalPositionX(sections[i] * maxWidth);
                separators[i].gameObject.SetActiveWithCheck(true);
            }
            else {
                separators[i].gameObject.SetActiveWithCheck(false);
            }
        }
        for(int i = 0; i < barSprites.Length; ++i) {
            if(sections.HasIndex(i)) {
                if(i == 0) {
                    barSprites[i].transform.SetLocalPositionX(0);
                }
                else {
                    barSprites[i].transform.SetLocalPositionX(sections[i - 1] * maxWidth);
                }
            }
            else {
                // Sprites with no matching section collapse to zero width.
                barSprites[i].SetDimensionX(0);
            }
        }
        percent = 1f;
        UpdateSprites();
    }

    void UpdateSprites() {
        for(int i = 0; i < sections.Length; ++i) {
            if(barSprites.HasIndex(i)) {
                float upper = sections[i];
                // Each sprite covers lower..upper; with sections {0.3, 1}, maxWidth 200 and
                // percent 0.5, sprite 0 is 60 wide and sprite 1 is 40.
                float lower = i == 0 ? 0 : sections[i - 1];
                if(percent >= upper) {
                    barSprites[i].SetDimensionX((upper - lower) * maxWidth);
                }
                else if(percent <= lower) {
                    barSprites[i].SetDimensionX(0);
                }
                else {
                    barSprites[i].SetDimensionX((percent - lower) * maxWidth);
                }
            }
        }
    }
}
