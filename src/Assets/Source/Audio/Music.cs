/// <summary>
/// Names the music tracks that can be requested; it has two members.
/// </summary>
public enum Music
{
    MAIN_THEME,
    BOSS_THEME,
}
