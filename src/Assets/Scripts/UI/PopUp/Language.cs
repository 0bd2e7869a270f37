/*
 * Returns localized text by id from named JSON sheets under Resources "Language/". Each sheet is
 * parsed once and cached for the life of the process. A sheet whose asset is missing is cached as
 * empty, so every lookup in it misses. A missed id is logged and returned as the text, which keeps
 * the UI readable.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Evmevan
{
    public class Language
    {
        public const string SHEET_GAME = "Game";

        private static readonly Dictionary<string, Dictionary<string, string>> sheets = new Dictionary<string, Dictionary<string, string>>();

        public static string Get(string id, string sheet = SHEET_GAME)
        {
            Dictionary<string, string> texts;
            if (!sheets.TryGetValue(sheet, out texts))
            {
                TextAsset asset = Resources.Load<TextAsset>("Language/" + sheet);
                texts = asset != null ? JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
                sheets[sheet] = texts;
            }

            string text;
            // Returning the id keeps callers free of null checks; string.Format callers then
            // format the bare key.
            if (!texts.TryGetValue(id, out text))
            {
                Debug.LogWarning("missing text: " + sheet + "/" + id);
                return id;
            }
            return text;
        }
    }
}
