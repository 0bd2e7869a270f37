using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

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

    private readonly List<tk2dSprite> sprites = new List<tk2dSprite>();

    private void OnEnable()
    {
        conchSprite.gameObject.SetActive(false);
        int count = Mathf.Clamp(conchAmount, 0, MAX_ICONS);
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < count; i++)
        {
            tk2dSprite sprite = Instantiate(conchSprite, transform);
            sprite.SetSprite(isLegendary ? legendaryConchSpriteName : normalConchSpriteName);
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
