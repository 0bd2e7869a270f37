/// <summary>
/// One saved flag each for Facebook, Twitter, Instagram, YouTube and rating.
/// </summary>
public class RewardManagerSaveData
{
    public bool Facebook;
    public bool Twitter;
    public bool Instagram;
    public bool Youtube;
    public bool Rate;
}
