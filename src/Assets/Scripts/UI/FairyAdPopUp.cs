// The butterfly bonus-by-video dialog as UIManager and PopUpManager name it: it is BurstSpawnPopup
// (SetFairyBonus, SetCallbacks, ShowCollectButton), under the name the callers use.
public class FairyAdPopUp : BurstSpawnPopup
{
}
