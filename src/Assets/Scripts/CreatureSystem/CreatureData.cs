/*
 * Describes one creature: its combat numbers, plus the resource path and the sprite and text keys
 * built from shortKey. It is serializable so settings tables can hold it. The full constructor
 * derives prefabPath and thumbnailSpriteName. The empty constructor leaves both null unless they
 * are assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class CreatureData
{
    public string shortKey;
    public Creature.Family family;
    public string prefabPath;
    public string thumbnailSpriteName;
    public double baseDamage = 1d;
    public int criticalChance;
    public int criticalDamage = 150;
    public int dodgeChance;
    public float speed = 400f;

    public CreatureData()
    {
    }

    public CreatureData(string shortKey, Creature.Family family, double baseDamage, int criticalChance, int criticalDamage, int dodgeChance, float speed)
    {
        this.shortKey = shortKey;
        this.family = family;
        this.baseDamage = baseDamage;
        this.criticalChance = criticalChance;
        this.criticalDamage = criticalDamage;
        this.dodgeChance = dodgeChance;
        this.speed = speed;
        // For shortKey "krill", prefabPath becomes "Creatures/krill" and thumbnailSpriteName
        // becomes "thumbnail_krill".
        prefabPath = "Creatures/" + shortKey;
        thumbnailSpriteName = "thumbnail_" + shortKey;
    }

    // The prefab, loaded by path; its name keys the object pool.
    public Creature creature
    {
        get
        {
            // Each read calls Resources.Load again, since nothing is kept here; a path with no
            // prefab, or a prefab without a Creature component, gives null.
            GameObject prefab = Resources.Load<GameObject>(prefabPath);
            return prefab != null ? prefab.GetComponent<Creature>() : null;
        }
    }

    public string NameKey
    {
        // For example, "creature_name_krill"; DescriptionKey follows the same pattern with
        // "creature_desc_".
        get { return "creature_name_" + shortKey; }
    }

    public string DescriptionKey
    {
        get { return "creature_desc_" + shortKey; }
    }
}
