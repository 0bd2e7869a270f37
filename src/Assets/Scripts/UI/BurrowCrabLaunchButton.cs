using UnityEngine;

// The HUD button of the burrower crabs the player holds, with their count: a click launches one at the monster.
public class BurrowCrabLaunchButton : SpriteButton
{
    public tk2dTextMesh countText;

    protected override void Awake()
    {
        base.Awake();
        OnClick += LaunchHandler;
    }

    public void UpdateCountText()
    {
        countText.SetText(string.Format("x{0}", PlayerSystem.Instance.BurrowCrabCount));
    }

    // One burrower crab is spent and runs from the button at the monster, as a tapped crab does; none in a coop fight
    private void LaunchHandler()
    {
        if (MonoSingleton<CoopGameManager>.Instance.IsInCoopMode)
            return;
        PlayerSystem.Instance.AddBurrowCrabCount(-1);
        MonoSingleton<UIManager>.Instance.UpdateLaunchBurrowCrabButton();
        GameManager.Instance.SaveGame(false);
        Vector3 position = MonoSingleton<UIManager>.Instance.UiToGameWorldPosition(transform.position);
        CreatureSpawnManager.Instance.SpawnPlayerCreature(position, (PlayerCreatureSlot)PlayerCreatureSystem.Instance.CreatureSlots[0], false);
    }
}
