using System;

// One area of the sea: the monster sets that can appear there (one set is chosen per visit) and its boss prefabs
[Serializable]
public class AreaSetting
{
    [Serializable]
    public class MonsterSet
    {
        public string[] monstersPrefabPath;

        public MonsterSet(params string[] monstersPrefabPath)
        {
            this.monstersPrefabPath = monstersPrefabPath;
        }
    }

    public MonsterSet[] monsterSets;
    public string bossPrefabPath;
    public string goldenMonsterPrefabPath = "Monsters/Golden/GoldenPufferfish";
    public string goldenBossPrefabPath = "Monsters/Golden/GoldenKraken";
}
