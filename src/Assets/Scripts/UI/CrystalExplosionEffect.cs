using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CrystalExplosionEffect : MonoBehaviour
{
    public List<CrystalData> crystalDataList;
    public int startAngle;
    public int endAngle;
    public tk2dSprite crystalSprite;
    public string crystalSpriteNameFormat = "crystal_{0}";
    public float radius = 150f;
    public float duration = 0.6f;

    readonly List<tk2dSprite> sprites = new List<tk2dSprite>();

    void OnEnable()
    {
        crystalSprite.gameObject.SetActive(false);
        int count = crystalDataList == null ? 0 : crystalDataList.Count;
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < count; i++)
        {
            tk2dSprite sprite = Instantiate(crystalSprite, transform);
            sprite.SetSprite(string.Format(crystalSpriteNameFormat, crystalDataList[i].crystalIndex));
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
