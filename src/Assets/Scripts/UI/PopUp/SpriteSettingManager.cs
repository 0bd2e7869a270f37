/*
 * Builds its own sprite collection at startup, registering a named definition for each UI sprite
 * it needs and handing out sprite data that points into that collection by index. init fills the
 * public sprite fields and two three-entry arrays, one for artifact backgrounds and one for
 * frames, which the two getters index by creature family.
 */
using System;

public class SpriteSettingManager : MonoSingleton<SpriteSettingManager>
{
    public tk2dSpriteData internetRequiredSprite;

    public tk2dSpriteData powerupGoldCreatureBodyEnhanced;

    public tk2dSpriteData powerupGoldCreatureBodyNormal;

    public tk2dSpriteData uiQueenEvolutionSprite;

    // Krill, Crab, Lobster
    private tk2dSpriteData[] artifactItemBackgroundSprites;

    private tk2dSpriteData[] artifactItemFrameSprites;

    private tk2dSpriteCollectionData spriteCollection;

    protected override void init()
    {
        // init can be reached more than once; this check keeps a second call from adding another
        // collection component and duplicate definitions.
        if (isInit)
        {
            return;
        }
        base.init();

        spriteCollection = gameObject.AddComponent<tk2dSpriteCollectionData>();
        spriteCollection.spriteCollectionName = "UISpriteSettings";
        internetRequiredSprite = GetSprite("ui_icon_internet_required");
        powerupGoldCreatureBodyEnhanced = GetSprite("powerup_goldenleech_body_enhanced");
        powerupGoldCreatureBodyNormal = GetSprite("powerup_goldenleech_body");
        uiQueenEvolutionSprite = GetSprite("ui_icon_queen_evolution");
        artifactItemBackgroundSprites = new[] { GetSprite("ui_mutation_bg_family1"), GetSprite("ui_mutation_bg_family2"), GetSprite("ui_mutation_bg_family3") };
        artifactItemFrameSprites = new[] { GetSprite("ui_mutation_frame_family1"), GetSprite("ui_mutation_frame_family2"), GetSprite("ui_mutation_frame_family3") };
    }

    public tk2dSpriteData GetArtifactItemBackgroundSprite(Creature.Family family)
    {
        // The family's integer value is the index, so only 0 to 2 are valid; any other value
        // throws IndexOutOfRangeException.
        return artifactItemBackgroundSprites[(int)family];
    }

    public tk2dSpriteData GetArtifactItemFrameSprite(Creature.Family family)
    {
        return artifactItemFrameSprites[(int)family];
    }

    // The sprite collection stands for the atlas the inspector points at: one definition per sprite name
    private tk2dSpriteData GetSprite(string spriteName)
    {
        int count = spriteCollection.spriteDefinitions.Length;
        // Each call grows the array by one and puts the new definition at the old length, so
        // indices handed out earlier stay valid. Two calls with the same name make two
        // definitions.
        Array.Resize(ref spriteCollection.spriteDefinitions, count + 1);
        spriteCollection.spriteDefinitions[count] = new tk2dSpriteDefinition() { name = spriteName };
        return new tk2dSpriteData() { Collection = spriteCollection, Index = count };
    }
}
