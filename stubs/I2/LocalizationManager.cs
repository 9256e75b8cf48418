// Stand-in for I2 Localization's LocalizationManager (I2.Loc): translations read from Languages.tsv
// beside the program (a header line "Term<TAB>language…", then one term a line; the first language
// is the default). The chosen language is kept in PlayerPrefs under "I2 Language".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>One languages data file: its languages and each term's translations in their order.</summary>
    public class LanguageSource
    {
        internal readonly List<string> languages;
        internal readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        internal LanguageSource(string path)
        {
            string[] lines = File.ReadAllLines(path);
            languages = lines[0].Split('\t').Skip(1).ToList();
            foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
            {
                string[] cells = line.Split('\t');
                terms[cells[0]] = cells.Skip(1).ToArray();
            }
        }
    }

    public static class LocalizationManager
    {
        const string LanguageKey = "I2 Language";
        static string currentLanguage;

        public static readonly List<LanguageSource> Sources = new List<LanguageSource>();

        /// <summary>Raised when the current language changes.</summary>
        public static event Action OnLocalizeEvent;

        /// <summary>(Re)reads the languages data file.</summary>
        public static void UpdateSources()
        {
            Sources.Clear();
            string path = Path.Combine(AppContext.BaseDirectory, "Languages.tsv");
            if (File.Exists(path)) Sources.Add(new LanguageSource(path));
        }

        static List<LanguageSource> Loaded
        {
            get
            {
                if (Sources.Count == 0) UpdateSources();
                return Sources;
            }
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true) => Loaded.SelectMany(s => s.languages).Distinct().ToList();

        public static bool HasLanguage(string Language) => GetAllLanguages().Contains(Language);

        /// <summary>The remembered language, else the first one; setting a language that is not there does nothing.</summary>
        public static string CurrentLanguage
        {
            get
            {
                if (currentLanguage == null || !HasLanguage(currentLanguage))
                {
                    string saved = PlayerPrefs.GetString(LanguageKey, "");
                    currentLanguage = HasLanguage(saved) ? saved : GetAllLanguages().FirstOrDefault() ?? "English";
                }
                return currentLanguage;
            }
            set
            {
                if (!HasLanguage(value) || value == CurrentLanguage) return;
                currentLanguage = value;
                PlayerPrefs.SetString(LanguageKey, value);
                OnLocalizeEvent?.Invoke();
            }
        }

        /// <summary>The term's translation in the current (or the given) language; null for a term not in the file.</summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            return Find(Term, overrideLanguage ?? CurrentLanguage, out string translation) ? translation : null;
        }

        /// <summary>False for a term not in the file; a term there without a text in the language gives "".</summary>
        public static bool TryGetTranslation(string Term, out string Translation, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
        {
            return Find(Term, CurrentLanguage, out Translation);
        }

        static bool Find(string term, string language, out string translation)
        {
            foreach (LanguageSource source in Loaded)
                if (term != null && source.terms.TryGetValue(term, out string[] texts))
                {
                    int index = source.languages.IndexOf(language);
                    translation = index >= 0 && index < texts.Length ? texts[index] : "";
                    return true;
                }
            translation = null;
            return false;
        }
    }
}
