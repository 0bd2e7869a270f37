/*
 * On each enable, bursts one sprite copy per entry in crystalDataList, naming each copy from its
 * crystalIndex through the format, then deactivates itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrystalExplosionEffect : MonoBehaviour
{
    public List<CrystalData> crystalDataList;
    public int startAngle;
    public int endAngle;
    public tk2dSprite crystalSprite;
    public string crystalSpriteNameFormat = "crystal_{0}";
    public float radius = 150f;
    public float duration = 0.6f;

    void OnEnable()
    {
        // A null list gives zero copies, and the naming lambda is then never called.
        DOTweenUtils.DOBurst(crystalSprite, crystalDataList == null ? 0 : crystalDataList.Count, startAngle, endAngle, radius, duration,
            i => string.Format(crystalSpriteNameFormat, crystalDataList[i].crystalIndex), () => gameObject.SetActive(false));
    }
}
