using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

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

    private readonly List<tk2dSprite> sprites = new List<tk2dSprite>();

    private void OnEnable()
    {
        skillPointSprite.gameObject.SetActive(false);
        int count = Mathf.Clamp(skillPointAmount, 0, MAX_ICONS);
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < count; i++)
        {
            tk2dSprite sprite = Instantiate(skillPointSprite, transform);
            sprite.transform.localPosition = Vector3.zero;
            sprite.gameObject.SetActive(true);
            sprites.Add(sprite);

            float angle = Mathf.Lerp(startAngle, endAngle, (i + 0.5f) / count) * Mathf.Deg2Rad;
            Vector3 target = new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f);
            sequence.Join(sprite.transform.DOLocalMove(target, duration).SetEase(Ease.OutQuad));
        }
        sequence.AppendInterval(0.4f);
        sequence.OnComplete(() =>
        {
            foreach (tk2dSprite sprite in sprites)
            {
                Destroy(sprite.gameObject);
            }
            sprites.Clear();
            gameObject.SetActive(false);
        });
    }
}
