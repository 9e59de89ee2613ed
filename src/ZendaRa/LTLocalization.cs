/*
 * Looks up game texts by key in the system language. The table is read from
 * Resources/Data/Localization on the first GetText call or on an explicit Load, and is then kept,
 * keyed by each entry's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZendaRa
{
    public enum LanguageType
    {
        CN,
        EN,
    }

    [Serializable]
    public class LocalizedText
    {
        public string key;
        public string CN;
        public string EN;
    }

    [Serializable]
    public class LocalizedTextTable
    {
        public List<LocalizedText> texts;
    }

    /// <summary>
    /// The game's texts by key, in the player's language, from Resources/Data/Localization.
    /// </summary>
    public static class LTLocalization
    {
        private static Dictionary<string, LocalizedText> texts;

        /// <summary>
        /// Chinese systems get CN, all others EN.
        /// </summary>
        public static LanguageType LanguageType
        {
            get { return Application.systemLanguage == SystemLanguage.Chinese ? LanguageType.CN : LanguageType.EN; }
        }

        public static void Load()
        {
            // ToDictionary throws on a duplicate key, so each key may appear only once in the
            // table.
            texts = JsonUtility.FromJson<LocalizedTextTable>(Resources.Load<TextAsset>("Data/Localization").text).texts.ToDictionary(text => text.key);
        }

        public static string GetText(string key)
        {
            if (texts == null) Load();
            // A key missing from the table throws KeyNotFoundException. The language is checked
            // again on every call.
            return LanguageType == LanguageType.CN ? texts[key].CN : texts[key].EN;
        }
    }
}
