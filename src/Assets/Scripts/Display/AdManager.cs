/*
 * Shows rewarded videos through AdNetwork and reports each result through a callback. It also
 * records when the cross-promotion screen was last opened, saving that time as JSON under the
 * "Ads" key.
 */
using System;
using Newtonsoft.Json;

public class AdManager : MonoSingleton<AdManager>, ISaveGameDataHandler
{
    public enum VideoAdResult
    {
        SUCCESS,
        SKIPPED,
        TIMEOUT,
        NOADS,
        DISABLED,
    }

    public bool isVideoAdsEnabled = true;

    private DateTime crossPromoDate;

    protected override void init()
    {
        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("Ads", this);
    }

    public void ShowVideoAds(string placementId, Action<VideoAdResult> showVideoAdCallback)
    {
        // Disabled is checked before availability. In both early cases the callback runs at once,
        // before any video is shown.
        if (!isVideoAdsEnabled)
        {
            showVideoAdCallback(VideoAdResult.DISABLED);
            return;
        }
        if (!AdNetwork.IsVideoReady(placementId))
        {
            showVideoAdCallback(VideoAdResult.NOADS);
            return;
        }
        AdNetwork.ShowVideo(placementId, finished =>
        {
            // A watched video counts for the ads achievement and the idol quests' ad sub-missions
            if (finished)
            {
                MonoSingleton<MissionManager>.Instance.AddProgress(MissionManager.Objective.AdsWatched, 1);
            }
            // A finished video reports SUCCESS; anything else reports SKIPPED.
            showVideoAdCallback(finished ? VideoAdResult.SUCCESS : VideoAdResult.SKIPPED);
        });
    }

    public void ShowMoreGames()
    {
        // The time is stored in UTC and round-tripped through JSON by the save methods.
        crossPromoDate = DateTime.UtcNow;
        AdNetwork.ShowMoreGames();
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(new AdManagerSaveData { CrossPromo = crossPromoDate });
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        crossPromoDate = JsonConvert.DeserializeObject<AdManagerSaveData>(dataString).CrossPromo;
    }
}
