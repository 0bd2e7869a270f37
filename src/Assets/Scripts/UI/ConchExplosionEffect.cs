using UnityEngine;

// Conchs burst out in a fan from the reward and fade away; a legendary conch has its own sprite.
public class ConchExplosionEffect : MonoBehaviour
{
    private const int MAX_ICONS = 20;

    public int conchAmount;
    public bool isLegendary;
    public int startAngle;
    public int endAngle;
    public tk2dSprite conchSprite;
    public string normalConchSpriteName = "icon_conch";
    public string legendaryConchSpriteName = "icon_conch_legendary";
    public float radius = 150f;
    public float duration = 0.6f;

    private void OnEnable()
    {
        DOTweenUtils.DOBurst(conchSprite, Mathf.Clamp(conchAmount, 0, MAX_ICONS), startAngle, endAngle, radius, duration,
            i => isLegendary ? legendaryConchSpriteName : normalConchSpriteName, () => gameObject.SetActive(false));
    }
}
