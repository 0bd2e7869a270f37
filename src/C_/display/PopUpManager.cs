using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PopUpManager : MonoSingleton<PopUpManager>
{
    public enum PopUpType
    {
        MENU,
        INTERNET_REQUIRED,
        CHEATER,
        PRESTIGE,
        NOT_ENOUGH_GEM,
        MONSTER_GOLD_BOOST,
        GARNET_GEMS_PACK_LIMITED_OFFER,
        GEMS_PACK_LIMITED_OFFER,
        IDOLQUEST,
        SUPER_BUNDLE_OFFER,
        EVENTNOTICE,
        MILESTONEEVENT,
        RESTORE_SUCCESSFUL,
        ERROR,
        DAILY_DUNGEON,
        OFFLINE_GOLD,
        AUTO_CREATURE_DETAILS,
        ARTIFACT_DETAILS,
        DAILY_DUNGEON_REWARD,
        GENERAL_MESSAGE,
        AUTOSIZE_MESSAGE,
        PLAYER_CREATURE_DETAILS,
        SPECIAL_CREATURE_DETAILS,
        POWERUP_DETAILS,
        FAIRY_AD,
        EVMEVAN_CRAB_LIMITED_OFFER_PROMO,
        EVMEVAN_CRAB_LIMITED_OFFER,
        CHANGE_ACCOUNT,
        ANCIENT_SCARAB_POPUP,
        TOURNAMENT_INTERNET_REQUIRED,
        TOURNAMENT_CLAIM_OLD,
        TOURNAMENT,
        ERROR_CODE,
        VIP_PACK_OFFER_PROMO,
        VIP_PACK_OFFER,
        COOP_MAIN,
        EVENTINSTANTCHEST,
        DYNAMIC_REWARD,
        PEARL_VALUE_PACK_LIMITED_OFFER,
    }

    public int StackCount;

    public PopUp GetPopUp(PopUpManager.PopUpType menu)
    {
        throw new NotImplementedException();
    }

    public void HidePopUp(PopUpManager.PopUpType dailydungeon, bool arg1)
    {
        throw new NotImplementedException();
    }

    public PopUp PeekStack()
    {
        throw new NotImplementedException();
    }

    public void ShowPopUp(PopUpManager.PopUpType internetrequired, bool arg1 = default, bool arg2 = default)
    {
        throw new NotImplementedException();
    }
}
