namespace ALNOVEX.Mobile.MobileTemplate.Resources {
    using System;
    
    
    /// <summary>
    ///   Strongly-typed access to the MobileTemplate strings (AppResources.resx, embedded as
    ///   ALNOVEX.MobileTemplate.Resources.AppResources, the name TranslateExtension also reads).
    /// </summary>
    internal class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal AppResources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ALNOVEX.MobileTemplate.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string SlideMenuPage_alert_biometricid_confirmation_faceid {
            get {
                return ResourceManager.GetString("SlideMenuPage_alert_biometricid_confirmation_faceid", resourceCulture);
            }
        }
        
        internal static string SlideMenuPage_alert_biometricid_confirmation_touchid {
            get {
                return ResourceManager.GetString("SlideMenuPage_alert_biometricid_confirmation_touchid", resourceCulture);
            }
        }
    }
}
