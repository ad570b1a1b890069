/*
 * Stores the chosen language in the "Language" preference and applies it to the current thread's
 * culture and UI culture. The constructor fills a missing preference from the device language if
 * that language is supported, otherwise "en", and then applies the stored value. The getters read
 * that same preference back as a LanguageType.
 */
using System.Globalization;

namespace Pinocchio.Services
{
    public class LanguageService
    {
        /// <summary>
        /// Keys are LanguageType member names mapped to culture names. SetLanguage indexes this
        /// dictionary, so a key not listed here throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, string> _languages = new Dictionary<string, string>
        {
            { Enums.LanguageType.en.ToString(), "en-US" },
            { Enums.LanguageType.pl.ToString(), "pl-PL" },
        };


        public LanguageService()
        {
            // The "default" fallback only comes back when nothing is stored yet, as on first
            // launch.
            if (Preferences.Get("Language", "default").Equals("default"))
            {
                var defaultLang = GetExistLanguageOrDefault();
                SetLanguage(defaultLang);
            }

            SetLanguage(Preferences.Get("Language", "en"));
        }

        public void SetLanguage(Enums.LanguageType language)
        {
            SetLanguage(language.ToString());
        }

        public int GetCurrentLanguage()
        {
            var stored = Preferences.Get("Language", "en");
            // Enum.Parse throws ArgumentException if the stored text is not a LanguageType name.
            return (int)Enum.Parse(typeof(Enums.LanguageType), stored);
        }

        public string GetCurrentLanguageName()
        {
            var stored = Enum.Parse(typeof(Enums.LanguageType), Preferences.Get("Language", "en"));
            
            if (stored is Enums.LanguageType)
            {
                switch ((Enums.LanguageType)stored)
                {
                    case Enums.LanguageType.en:
                        return Resources.AppRes.English;
                    case Enums.LanguageType.pl:
                        return Resources.AppRes.Polish;
                }
            }

            return "";
        }
       

        private string GetExistLanguageOrDefault()
        {
            // A device culture of pl-PL gives "pl", which matches a key. An unsupported culture
            // such as de-DE falls back to "en".
            var lang = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            var exist = _languages.Any(x => x.Key.Equals(lang));

            if(exist)
                return lang;

            return "en";
        }

        private void SetLanguage(string lang)
        {
            Preferences.Set("Language", lang);

            Thread.CurrentThread.CurrentCulture = new CultureInfo(_languages[lang]);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(_languages[lang]);
        }
    }
}
