namespace ALNOVEX.Mobile.CustomerService.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class AppResources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal AppResources() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ALNOVEX.Mobile.CustomerService.Resources.AppResources", typeof(AppResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ContactUsPageBaseTitle => ResourceManager.GetString("ContactUsPageBaseTitle", resourceCulture);
        
        public static string PrivacyStatementPageTitle => ResourceManager.GetString("PrivacyStatementPageTitle", resourceCulture);
        
        public static string TermsTitle => ResourceManager.GetString("TermsTitle", resourceCulture);
        
        /// <summary>
        ///   Page template of the privacy statement: the head markers and the content key are replaced.
        /// </summary>
        public static string PrivacyStatementHTMLSource => ResourceManager.GetString("PrivacyStatementHTMLSource", resourceCulture);
    }
}
