// The state of a power-up: ready to use, active (ActiveSpecial when activated by a pearl perk, without cooldown), or cooling down
public enum State
{
    /// <summary>
    /// Ready is the first member, so default(State) and fields that were never set read as Ready.
    /// </summary>
    Ready,
    Active,
    ActiveSpecial,
    Cooldown,
}
