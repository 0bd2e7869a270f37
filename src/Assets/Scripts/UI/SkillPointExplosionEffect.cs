using UnityEngine;

// Skill points burst out in a fan from the reward and fade away.
public class SkillPointExplosionEffect : MonoBehaviour
{
    private const int MAX_ICONS = 20;

    public int skillPointAmount;
    public int startAngle;
    public int endAngle;
    public tk2dSprite skillPointSprite;
    public float radius = 150f;
    public float duration = 0.6f;

    private void OnEnable()
    {
        DOTweenUtils.DOBurst(skillPointSprite, Mathf.Clamp(skillPointAmount, 0, MAX_ICONS), startAngle, endAngle, radius, duration,
            null, () => gameObject.SetActive(false));
    }
}
