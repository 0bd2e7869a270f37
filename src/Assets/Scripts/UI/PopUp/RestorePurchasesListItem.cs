/*
 * Wires a restore button to the shop's purchase restore; once the restore callback runs, it
 * resyncs the shown gems, shows the restore-success popup and rechecks the pack promotion.
 */
using UnityEngine;

public class RestorePurchasesListItem : MonoBehaviour {
    public SpriteButton restoreButton;

    private void Start() {
        restoreButton.OnClick += RestoreButtonClickHandler;
    }
    private void RestoreButtonClickHandler() {
        MonoSingleton<ShopManager>.Instance.RestorePurchases(() => {
            PlayerSystem.Instance.SyncDisplayedGems();
            MonoSingleton<PopUpManager>.Instance.ShowPopUp(PopUpManager.PopUpType.RESTORE_SUCCESSFUL, false, false);
            MonoSingleton<GameManager>.Instance.CheckEvmevanPackPromotion();
        });
    }
}
