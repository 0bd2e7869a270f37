/// <summary>
/// Names the looping sounds that can be requested; it has a single member.
/// </summary>
public enum LoopAudio
{
    GOLDEN_LEECH_WINGS_LOOP,
}
