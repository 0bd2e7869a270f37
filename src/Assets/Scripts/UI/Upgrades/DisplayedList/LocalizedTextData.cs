/*
 * Pairs a text key with a sheet and looks up the text; an empty or null sheet falls back to the
 * game sheet.
 */
using System;
using Evmevan;

[Serializable]
public class LocalizedTextData
{
    public string textId;

    public string sheet = Language.SHEET_GAME;

    public string GetText()
    {
        return Language.Get(textId, string.IsNullOrEmpty(sheet) ? Language.SHEET_GAME : sheet);
    }
}
