// Stand-in for I2 Localization (I2.Loc): LocalizationManager over the term table data/I2Languages.tsv, GoogleTranslation case helpers, Localize.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        // Raised when the current language changes (Localize components refresh on it).
        public static event OnLocalizeCallback OnLocalizeEvent;

        private static List<string> s_Languages;
        private static Dictionary<string, string[]> s_Terms;
        private static string s_Current;

        public static string CurrentLanguage
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = DefaultLanguage();
                }
                return s_Current;
            }
            set
            {
                string supported = GetSupportedLanguage(value);
                if (string.IsNullOrEmpty(supported) || supported == CurrentLanguage)
                {
                    return;
                }
                s_Current = supported;
                LocalizeAll(true);
            }
        }

        // The table's name for a language (see Find), "" when unknown.
        public static string GetSupportedLanguage(string Language, bool ignoreDisabled = false)
        {
            Load();
            if (string.IsNullOrEmpty(Language))
            {
                return string.Empty;
            }
            if (s_Languages.Count == 0)
            {
                return Language;
            }
            return Find(Language, true) ?? string.Empty;
        }

        /// <summary>
        /// FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot
        /// and allowLocalizedParameters are all ignored in this stub, so the cell comes back
        /// exactly as stored. I2 Localization can reorder right-to-left text and fill in parameters
        /// when asked to.
        /// </summary>
        public static bool TryGetTranslation(string Term, out string Translation, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null, bool allowLocalizedParameters = true)
        {
            Translation = null;
            if (string.IsNullOrEmpty(Term))
            {
                return false;
            }
            Load();
            string language = string.IsNullOrEmpty(overrideLanguage) ? CurrentLanguage : Find(overrideLanguage, true);
            int column = language == null ? -1 : s_Languages.IndexOf(language);
            string[] row;
            if (column < 0 || !s_Terms.TryGetValue(Term, out row) || column >= row.Length || string.IsNullOrEmpty(row[column]))
            {
                return false;
            }
            Translation = row[column];
            return true;
        }

        public static void LocalizeAll(bool Force = false)
        {
            OnLocalizeEvent?.Invoke();
        }

        // Engine.Reset: the language goes back to its default, listeners are dropped.
        internal static void ResetToDefault()
        {
            s_Current = null;
            OnLocalizeEvent = null;
        }

        // The system language when the table has it, else the table's first language.
        private static string DefaultLanguage()
        {
            Load();
            string system = Application.systemLanguage.ToString();
            return s_Languages.Count == 0 ? system : Find(system, true) ?? s_Languages[0];
        }

        // Exact (case-insensitive) name, else one equal without the region, or a prefix of it
        // (e.g. "ChineseSimplified" finds "Chinese").
        private static string Find(string language, bool allowDiscardingRegion)
        {
            if (string.IsNullOrEmpty(language))
            {
                return null;
            }
            string found = s_Languages.Find(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
            if (found == null && allowDiscardingRegion)
            {
                string bare = WithoutRegion(language);
                found = s_Languages.Find(l => bare.StartsWith(WithoutRegion(l), StringComparison.OrdinalIgnoreCase));
            }
            return found;
        }

        private static string WithoutRegion(string language)
        {
            int paren = language.IndexOf('(');
            return (paren >= 0 ? language.Substring(0, paren) : language).Trim();
        }

        // Header "Key<TAB>Language…", then one term per line; \n and \t are escapes.
        private static void Load()
        {
            // The table is read once, from a tab-separated file rather than from I2's language
            // source assets. If the file is missing, both lists stay empty, so
            // GetSupportedLanguage hands back any name unchanged and TryGetTranslation always
            // fails.
            if (s_Terms != null)
            {
                return;
            }
            var languages = new List<string>();
            var terms = new Dictionary<string, string[]>(StringComparer.Ordinal);
            string path = Path.Combine(AppContext.BaseDirectory, "data", "I2Languages.tsv");
            if (File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path, Encoding.UTF8);
                bool header = true;
                foreach (string raw in lines)
                {
                    string line = raw.TrimEnd('\r');
                    if (line.Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    string[] cells = line.Split('\t');
                    if (header)
                    {
                        for (int i = 1; i < cells.Length; i++)
                        {
                            languages.Add(cells[i].Trim());
                        }
                        header = false;
                        continue;
                    }
                    var row = new string[languages.Count];
                    for (int i = 0; i < row.Length; i++)
                    {
                        row[i] = i + 1 < cells.Length ? Unescape(cells[i + 1]) : string.Empty;
                    }
                    terms[Unescape(cells[0])] = row;
                }
            }
            s_Languages = languages;
            s_Terms = terms;
        }

        private static string Unescape(string s)
        {
            return s.Replace("\\n", "\n").Replace("\\t", "\t");
        }
    }

    public static class GoogleTranslation
    {
        // Every word capitalised (all-capital words kept), as TextInfo.ToTitleCase.
        public static string TitleCase(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(s);
        }

        // First letter upper case, the rest lower case.
        public static string UppercaseFirst(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            char[] a = s.ToLowerInvariant().ToCharArray();
            a[0] = char.ToUpperInvariant(a[0]);
            return new string(a);
        }
    }

    // Localizes the TMP_Text or Text on its GameObject (term = Term, or the text itself when no term is set).
    public class Localize : MonoBehaviour
    {
        public enum TermModification { DontModify, ToUpper, ToLower, ToUpperFirst, ToTitle }

        public string mTerm = string.Empty;
        public TermModification PrimaryTermModifier = TermModification.DontModify;

        private void OnEnable()
        {
            LocalizationManager.OnLocalizeEvent += Relocalize;
            OnLocalize();
        }

        private void OnDisable()
        {
            LocalizationManager.OnLocalizeEvent -= Relocalize;
        }

        private void Relocalize()
        {
            OnLocalize(true);
        }

        public bool OnLocalize(bool Force = false)
        {
            if (!Force && !isActiveAndEnabled)
            {
                return false;
            }
            // Only a TMP_Text or a UI Text is localized, and TMP_Text wins if both are present.
            // I2's Localize can also drive other kinds of components, which this stub leaves
            // untouched.
            TMP_Text tmp = GetComponent<TMP_Text>();
            UnityEngine.UI.Text uiText = tmp == null ? GetComponent<UnityEngine.UI.Text>() : null;
            if (string.IsNullOrEmpty(mTerm))
            {
                mTerm = tmp != null ? tmp.text : uiText != null ? uiText.text : string.Empty;
            }
            string translation;
            if (!LocalizationManager.TryGetTranslation(mTerm, out translation))
            {
                return false;
            }
            translation = Modify(translation, PrimaryTermModifier);
            if (tmp != null)
            {
                tmp.text = translation;
            }
            else if (uiText != null)
            {
                uiText.text = translation;
            }
            return true;
        }

        private static string Modify(string s, TermModification modification)
        {
            switch (modification)
            {
                case TermModification.ToUpper: return s.ToUpperInvariant();
                case TermModification.ToLower: return s.ToLowerInvariant();
                case TermModification.ToUpperFirst: return GoogleTranslation.UppercaseFirst(s);
                case TermModification.ToTitle: return GoogleTranslation.TitleCase(s);
                default: return s;
            }
        }
    }
}
