/*
 * Holds one crystal slot's count, index and new flag; Clone copies them.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class CrystalData
{
    public ObscuredInt crystalCount;
    public int crystalIndex;
    public bool isNewCrystal;

    public CrystalData Clone()
    {
        return new CrystalData { crystalCount = (int)crystalCount, crystalIndex = crystalIndex, isNewCrystal = isNewCrystal };
    }
}
