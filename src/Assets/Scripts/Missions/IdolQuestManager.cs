using UnityEngine;

public class IdolQuestManager : MonoSingleton<IdolQuestManager>
{
    public enum IdolQuests
    {
        None,
        GoldenRayIdol,
        BurrowerCrabIdol,
        MiniCrabIdol
    }
}
