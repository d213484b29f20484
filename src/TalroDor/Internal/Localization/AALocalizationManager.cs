/*
 * Works out the active language from the I2 Localization current language and the device system
 * language, and stores the result in static flags. Translate looks strings up through I2 unless
 * English was detected. CheckIfEnglishOrChineseOrJapanese must run first for the flags to match
 * the current language; until then isEnglishLangage is false, so Translate looks up every string.
 */
using I2.Loc;
using UnityEngine;

namespace TalroDor.Internal.Localization
{
    public static class AALocalizationManager
    {
        static string translation = "";
        public static void CheckIfEnglishOrChineseOrJapanese()
        {
            isEnglishLangage = true;
            isChinese = false;
            isJapanese = false;
            isFrench = false;
            isKorean = false;

            // Branches are tested in order, so English wins whenever either source reports it; for
            // example, a Japanese I2 language with an English system language yields English.
            if (LocalizationManager.CurrentLanguage.ToLower().Contains("english") || Application.systemLanguage == SystemLanguage.English)
            {
                isEnglishLangage = true;
            }            
            else if (LocalizationManager.CurrentLanguage.ToLower().Contains("japan")|| Application.systemLanguage == SystemLanguage.Japanese)
            {
                isEnglishLangage = false; isJapanese = true;
            }
            else if (LocalizationManager.CurrentLanguage.ToLower().Contains("chine") || LocalizationManager.CurrentLanguage.ToLower().Contains("Chinese") || LocalizationManager.CurrentLanguage.ToLower().Contains("zh") || Application.systemLanguage == SystemLanguage.Chinese)
            {
                isEnglishLangage = false; isChinese = true;
            }
            else if (LocalizationManager.CurrentLanguage.ToLower().Contains("french") || LocalizationManager.CurrentLanguage.ToLower().Contains("fr") || Application.systemLanguage == SystemLanguage.French)
            {
                isEnglishLangage = false; isFrench = true;
            }
            else if (LocalizationManager.CurrentLanguage.ToLower().Contains("korean") || LocalizationManager.CurrentLanguage.ToLower().Contains("ko") || Application.systemLanguage == SystemLanguage.Korean)
            {
                isEnglishLangage = false; isKorean = true;
            }
            else
            {
                // Any language not matched above falls back to English, which makes Translate
                // return text unchanged.
                isEnglishLangage = true;
            }
            Debug.Log("AALocalizationManager LOCALIZATION CheckIfEnglishOrChineseOrJapanese isEnglishLangage = " + isEnglishLangage);
            Debug.Log("AALocalizationManager LOCALIZATION CheckIfEnglishOrChineseOrJapanese isJapanese = " + isJapanese);
            Debug.Log("AALocalizationManager LOCALIZATION v isChinese = " + isChinese);
            Debug.Log("AALocalizationManager LOCALIZATION v isFrench = " + isFrench);
        }

        public static bool isEnglishLangage = false;
        public static bool isChinese = false;
        public static bool isJapanese = false;
        public static bool isFrench = false;
        public static bool isKorean = false;

        /// <summary>
        /// The input string doubles as the I2 term name; when the lookup fails the original string
        /// comes back, so a missing term shows its source text.
        /// </summary>
        public static string Translate(string s)
        {
            if (isEnglishLangage) return s;
            translation = "";
            if(LocalizationManager.TryGetTranslation(s, out translation))
            {
                return translation;
            }
            return s;
        }
    }
}
