using System;

// A reptile of the coop battles: its prefab, its thumbnail prefab and its name
[Serializable]
public class CoopMonsterData
{
    public string monsterPrefabPath;
    public string monsterSpritePath;
    public string nameKey;

    public string Name
    {
        get { return Evmevan.Language.Get(nameKey, Evmevan.Language.SHEET_GAME); }
    }
}
