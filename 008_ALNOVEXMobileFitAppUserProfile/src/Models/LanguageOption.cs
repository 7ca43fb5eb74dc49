/*
 * One language choice: its name, its code, and translated text and name strings.
 */
namespace ALNOVEX.Mobile.FitApp.UserProfile.Models
{
    public class LanguageOption
    {
        public string LanguageName { get; set; }
        public string LanguageCode { get; set; }
        public string TranslatedText { get; set; }
        public string TranslatedName { get; set; }
    }
}
