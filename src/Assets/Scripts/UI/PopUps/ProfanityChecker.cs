/*
 * Flags text that contains any word from an inspector-editable list, after first folding the text
 * down to lowercase letters only.
 */
using System.Text;

public class ProfanityChecker : MonoSingleton<ProfanityChecker>
{
    public string[] bannedWords = { "fuck", "shit", "bitch", "cunt", "dick", "cock", "pussy", "whore", "slut", "bastard", "asshole", "nigger", "faggot", "retard" };

    // True when the text holds a banned word, also when spelled with spaces, symbols or digits for letters
    public bool CheckProfanity(string text)
    {
        StringBuilder letters = new StringBuilder();
        // Digits and symbols that stand in for letters become those letters and other letters
        // stay; spaces, punctuation and the remaining digits are dropped. "B3 @ 5T@R" becomes
        // "beastar". Null text throws.
        foreach (char c in text.ToLowerInvariant())
        {
            switch (c)
            {
                case '0': letters.Append('o'); break;
                case '1': case '!': letters.Append('i'); break;
                case '3': letters.Append('e'); break;
                case '4': case '@': letters.Append('a'); break;
                case '5': case '$': letters.Append('s'); break;
                case '7': letters.Append('t'); break;
                default:
                    if (char.IsLetter(c)) letters.Append(c);
                    break;
            }
        }

        string normalized = letters.ToString();
        foreach (string word in bannedWords)
        {
            // This is a substring test, so a banned word inside a longer word also counts.
            if (normalized.Contains(word))
            {
                return true;
            }
        }
        return false;
    }
}
