// Gold-paid upgrades of queens and power-ups: pays every level's cost, then raises the level.
public class UpgradeSystem
{
    public enum CreatureUpgradeType
    {
        PlayerCreature,
        AutoCreature,
        SpecialCreature,
    }

    /// <summary>
    /// Sums the costs of the current level through Level + upgradeLevel - 1, rounding after each
    /// addition; for example, level 5 and 3 levels charge for 5, 6 and 7. If the gold does not
    /// cover the total, nothing changes.
    /// </summary>
    public static void UpgradeCreature(AutoCreatureSlot ownerSlot, int upgradeLevel)
    {
        if (upgradeLevel <= 0)
            return;

        BigNumber cost = BigNumber.ZERO;
        for (int i = 0; i < upgradeLevel; i++)
        {
            cost = BigNumber.Round(cost + FormulaCalculations.CalculateCreatureUpgradeCost(ownerSlot, ownerSlot.Level + i));
        }

        if (SpendGold(cost))
            ownerSlot.Upgrade(upgradeLevel);
    }

    public static void UpgradePowerUp(PowerUp ownerPowerUp, int upgradeLevels)
    {
        if (upgradeLevels <= 0)
            return;

        BigNumber cost = BigNumber.ZERO;
        // Costs start one level higher than for creatures: level 5 and 3 levels charge for 6, 7
        // and 8.
        for (int i = 1; i <= upgradeLevels; i++)
        {
            cost = BigNumber.Round(cost + FormulaCalculations.CalculatePowerUpUpgradeCost(ownerPowerUp, ownerPowerUp.level + i));
        }

        if (SpendGold(cost))
            ownerPowerUp.level += upgradeLevels;
    }

    public static bool SpendGold(BigNumber cost)
    {
        PlayerSystem player = PlayerSystem.Instance;
        // Both balances must cover the cost, and both are lowered by the same amount.
        if (cost > player.DisplayedGold || cost > player.Gold)
            return false;

        player.AddGold(-cost);
        player.AddDisplayedGold(-cost);
        return true;
    }
}
