/*
 * Extends the shop entry with a two-step gem purchase and a flip between a front panel and a
 * description panel. The gem button only reveals a confirm button, which makes the actual
 * purchase; when allowFreeItem is set, the gem button buys directly instead. After every purchase
 * attempt the entry returns to the first step. The flip moves the visible panel onto pivot,
 * rotates pivot out and back and swaps the panels halfway, with isDescToggled tracking which panel
 * is showing.
 */
using DG.Tweening;
using UnityEngine;

public class ShopMenuListItemWithDesc : ShopMenuListItem {
    public tk2dUIItem showDescButton;
    public tk2dUIItem hideDescButton;
    public tk2dUILayout descLayout;
    public BuyButton confirmWithGemButton;

    public Transform pivot;
    public GameObject frontPanel;
    public GameObject backPanel;

    public bool isDescToggled;

    protected override void Awake() {
        base.Awake();
    }
    protected override void OnEnable() {
        base.OnEnable();
        // Every enable resets the entry to the first purchase step and the front panel, whatever
        // state was left on disable.
        ShowPreBuy();

        hideDescButton.gameObject.SetActive(false);
        showDescButton.enabled = true;

        ToggleFrontPanel(true);
        isDescToggled = false;
    }
    protected override void OnDisable() {
        // Kills the flip tween on pivot, completing it first, before the base stops the repeating
        // refresh.
        pivot.DOKill(true);
        base.OnDisable();
    }
    /// <summary>
    /// Base Init is not called, so the gem button leads to the pre-buy step instead of buying, and
    /// only the confirm and real-money buttons purchase.
    /// </summary>
    public override void Init() {
        buyWithGemButton.OnClickUIItem += PreBuyButtonClickHandler;
        confirmWithGemButton.OnClickUIItem += BuyButtonClickHandler;
        buyWithRealMoneyButton.OnClickUIItem += BuyButtonClickHandler;
        showDescButton.OnClick += ShowDescLayout;
        hideDescButton.OnClick += HideDescLayout;
        hideDescButton.gameObject.SetActive(false);
        confirmWithGemButton.gameObject.SetActive(false);
        frontPanel.SetActive(!isDescToggled);
        backPanel.SetActive(isDescToggled);

    }
    public void ShowDescLayout() {
        // The show button stays disabled and the hide button stays hidden until the flip
        // completes, so neither one can start a second flip during this one.
        showDescButton.enabled = false;
        PlaySwitchSequence(() => {
            hideDescButton.gameObject.SetActive(true);
        });
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.MENU_SLIDE);
    }
    public void HideDescLayout() {
        hideDescButton.gameObject.SetActive(false);
        PlaySwitchSequence(() => {
            showDescButton.enabled = true;
        });
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.MENU_SLIDE);
    }
    /// <summary>
    /// Sets the panels and the flag at once, with no flip.
    /// </summary>
    private void ToggleDescLayout(bool isActive) {
        frontPanel.SetActive(!isActive);
        backPanel.SetActive(isActive);
        pivot.localRotation = new Quaternion(pivot.localRotation.x, isActive ? 180 : 0, pivot.localRotation.z, pivot.localRotation.w);
        isDescToggled = isActive;
    }
    protected override void BuyButtonClickHandler(tk2dUIItem uiItem) {
        base.BuyButtonClickHandler(uiItem);
        // Returns to the first step whether or not the purchase went ahead.
        ShowPreBuy();
    }
    void ShowPreBuy() {
        // The gem button stays hidden for in-app items, which are bought through the real-money
        // button.
        buyWithGemButton.gameObject.SetActive(currentShopItem == null || !currentShopItem.isIAP);
        confirmWithGemButton.gameObject.SetActive(false);
    }
    void ShowConfirmButton() {
        confirmWithGemButton.gameObject.SetActive(true);
        buyWithGemButton.gameObject.SetActive(false);
    }
    public void PreBuyButtonClickHandler(tk2dUIItem uiItem) {
        if(!allowFreeItem) {
            ShowConfirmButton();
        }
        else {
            // With allowFreeItem set, the confirm step is skipped and the purchase runs as if
            // confirm had been clicked.
            BuyButtonClickHandler(confirmWithGemButton.uiItem);
        }
    }
    public override void UpdateDisplayInfo() {
        if(currentShopItem != null) {
            UpdateNameText(currentShopItem.Name);
            UpdateDescriptionText(currentShopItem.Description);
            // Dispatches to this class's UpdateBuyButton, so the confirm button's price and state
            // are refreshed too.
            UpdateBuyButton(currentShopItem);
            UpdateThumbnailSprite(currentShopItem.spriteName);
            if(currentShopItem.isIAP) {
                if(buyWithGemButton != null) { buyWithGemButton.gameObject.SetActive(false); }
                if(buyWithRealMoneyButton != null) { buyWithRealMoneyButton.gameObject.SetActive(true); }
            }
            else {
                if(buyWithGemButton != null) { buyWithGemButton.gameObject.SetActive(true); }
                if(buyWithRealMoneyButton != null) { buyWithRealMoneyButton.gameObject.SetActive(false); }
            }
        }
    }

    public override void UpdateBuyButton(ShopItem shopItem) {
        // Applies the same pricing and enabling rules as the base, and applies them to the confirm
        // button as well.
        if(shopItem.Price > 0) {
            confirmWithGemButton.UpdateCostText(shopItem.FormattedPrice);
            buyWithGemButton.UpdateCostText(shopItem.FormattedPrice);
            buyWithRealMoneyButton.UpdateCostText(shopItem.FormattedPrice);
        }
        else {
            if(!string.IsNullOrEmpty(shopItem.SpecialPriceText)) {
                confirmWithGemButton.UpdateZeroCostText(shopItem.SpecialPriceText);
                buyWithGemButton.UpdateZeroCostText(shopItem.SpecialPriceText);
                buyWithRealMoneyButton.UpdateZeroCostText(shopItem.SpecialPriceText);
            }
            else {
                confirmWithGemButton.UpdateCostText(0);
                buyWithGemButton.UpdateCostText(0);
                buyWithRealMoneyButton.UpdateCostText(0);
            }
        }

        bool isEnabled = true;

        //If there is a rule of conditions for disabling the purchase, check it.
        if(shopItem.enabledDelegate != null) {
            isEnabled = shopItem.enabledDelegate();
        }

        // in gem shop, checking gem
        if(isEnabled) {
            if(shopItem.currency == ShopItem.CurrencyType.Gem) {
                // free item: disable
                if(shopItem.Price == 0) {
                    if(!allowFreeItem) {
                        isEnabled = false;
                    }
                    else {
                        isEnabled = true;
                    }
                }
            }

        }

        buyWithGemButton.IsEnabled = isEnabled;
        buyWithRealMoneyButton.IsEnabled = isEnabled;
        confirmWithGemButton.IsEnabled = isEnabled;
    }

    public void PlaySwitchSequence(System.Action OnComplete = null) {
        // Only the panel currently showing is placed under pivot, so the hidden panel does not
        // turn with it.
        if(isDescToggled) {
            backPanel.transform.SetParent(pivot);
            frontPanel.transform.SetParent(transform);
        }
        else {
            frontPanel.transform.SetParent(pivot);
            backPanel.transform.SetParent(transform);
        }
        SwitchPanel().OnComplete(() => {
            if(OnComplete != null) {
                OnComplete();
            }
        });
    }

    public Sequence SwitchPanel() {
        Sequence seq = DOTween.Sequence();

        // Turns pivot to 180 degrees in 0.1 seconds, swaps the panels, then turns it back to 0 in
        // another 0.1 seconds, 0.2 seconds in all.
        seq.Append(pivot.DOLocalRotate(new Vector3(0, 180f, 0), 0.1f).SetEase(Ease.InSine));
        seq.AppendCallback(() => {
            // The flag flips here, halfway through, not when the sequence ends.
            if(isDescToggled)
                ToggleFrontPanel(true);
            else
                ToggleFrontPanel(false);
            isDescToggled = !isDescToggled;
        });
        seq.Append(pivot.DOLocalRotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.InSine));
        // Targeting pivot is what lets pivot.DOKill in OnDisable find this sequence.
        seq.SetTarget(pivot);
        return seq;
    }
    void ToggleFrontPanel(bool isActive) {
        frontPanel.SetActive(isActive);
        backPanel.SetActive(!isActive);
    }
}
