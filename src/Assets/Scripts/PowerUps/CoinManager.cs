using UnityEngine;
using DG.Tweening;

// Coins that burst out of monsters and the golden leech, then fly to the HUD gold counter.
// The gold is already in PlayerSystem.Gold; a coin adds its share to the displayed gold when it arrives.
public class CoinManager : MonoSingleton<CoinManager>
{
    public string coinSpriteName = "coin_gold";
    public int explosionCoinCount = 10;
    public float explosionRadius = 250f;
    public float dropDuration = 0.4f;
    public float restDuration = 0.5f;
    public float collectDuration = 0.5f;

    private int coinsInFlight;

    public void CreateCoinDrop(BigNumber coinsAmountFromTap, Vector3 coinCreateTransformPosition, Vector3 coinEndPosition)
    {
        GameObject coin = new GameObject("Coin", typeof(tk2dSprite));
        coin.transform.SetParent(transform, false);
        coin.transform.position = coinCreateTransformPosition;
        coin.GetComponent<tk2dSprite>().SetSprite(coinSpriteName);

        coinsInFlight++;
        DOTween.Sequence()
            .Append(coin.transform.DOMove(coinEndPosition, dropDuration).SetEase(Ease.OutQuad))
            .AppendInterval(restDuration)
            .Append(coin.transform.DOMove(MonoSingleton<UIManager>.Instance.goldIcon.transform.position, collectDuration).SetEase(Ease.InCubic))
            .OnComplete(() =>
            {
                // The last coin in flight also adds what float rounding in the sums left below the real gold
                coinsInFlight--;
                BigNumber gold = PlayerSystem.Instance.Gold.ToBigNumber();
                BigNumber remainder = gold - PlayerSystem.Instance.DisplayedGold - coinsAmountFromTap;
                bool isRoundingLeft = coinsInFlight == 0 && remainder > BigNumber.ZERO && remainder * 100000d < gold;
                PlayerSystem.Instance.AddDisplayedGold(isRoundingLeft ? coinsAmountFromTap + remainder : coinsAmountFromTap);
                MonoSingleton<UIManager>.Instance.PlayGoldReceivedAnimation();
                Destroy(coin);
            });
    }

    public void CreateCoinExplosion(BigNumber totalGold)
    {
        CreateCoinExplosion(totalGold, MonsterSystem.Instance.ActiveMonster != null ? MonsterSystem.Instance.ActiveMonster.transform.position : transform.position);
    }

    // Splits the gold over a ring of coins; the last coin carries what the rounding left
    public void CreateCoinExplosion(BigNumber totalGold, Vector3 position)
    {
        int count = totalGold < new BigNumber(explosionCoinCount) ? Mathf.Max(1, BigNumber.Floor(totalGold).ToInt32()) : explosionCoinCount;
        BigNumber share = BigNumber.Floor(totalGold / new BigNumber(count));
        BigNumber rest = totalGold - share * new BigNumber(count - 1);

        for (int i = 0; i < count; i++)
        {
            Vector3 end = position + Quaternion.AngleAxis(360f * i / count, Vector3.forward) * (Vector3.up * Random.Range(explosionRadius * 0.5f, explosionRadius));
            CreateCoinDrop(i == count - 1 ? rest : share, position, end);
        }
    }
}
