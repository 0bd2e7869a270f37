/// <summary>
/// Shows an artifact as a tile, taking the frame sprite from its set's family and the icon from the
/// artifact itself.
/// </summary>
public class ShareMutationItem : UnityEngine.MonoBehaviour {
    public tk2dBaseSprite frameSprite;
    public tk2dBaseSprite iconSprite;
    public void UpdateItem(Artifact artifact) {
        frameSprite.SetSprite(MonoSingleton<SpriteSettingManager>.Instance.GetArtifactItemBackgroundSprite(artifact.parentSet.data.family));
        iconSprite.SetSprite(artifact.Icon);
    }
}
