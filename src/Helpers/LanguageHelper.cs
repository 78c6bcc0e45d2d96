/*
 * Maps the stored language setting to the Language enum, the resource culture and a display title.
 * The setting "1" means English, and any other value, null included, means Arabic.
 */
using MistaksInHaramin;
using MistaksInHaramin.Resx;
using System;
using System.Globalization;

namespace MistaksInHaramin.Helpers
{
    public static class LanguageHelper
    {
        public static void AdaptLanguageResource()
        {
            CultureInfo cul = null;
            // Any exception from reading the setting or creating the culture is swallowed, which
            // leaves AppResources.Culture as it was.
            try
            {
                var lang = GetLanguage(Settings.Language);
                if (lang == Language.English)
                    cul = new CultureInfo("en");
                else
                    cul = new CultureInfo("ar");

                AppResources.Culture = cul;
            }
            catch (Exception)
            {
       
            }
        }

        public static Language GetLanguage(string languageSetting)
        {
            if (languageSetting == "1")
                return Language.English;

            return Language.Arabic;
        }

        public static string GetLanguageStr(Language lang)
        {
            // Writes the enum's underlying number as text; for example, a value of 1 gives "1".
            return Convert.ToInt16(lang).ToString();
        }

        public static string GetCurrentLanguageTitle()
        {
            var lang = GetLanguage(Settings.Language);
            // Stays empty for any Language value that the switch does not list.
            string strLang = "";

            switch (lang)
            {
                case Language.Arabic:
                    strLang = AppResources.Arabic;
                    break;
                case Language.English:
                    strLang = AppResources.English;
                    break;
            }

            return strLang;
        }
    }
}
