#pragma warning disable 1591

namespace ALNOVEX.Shell.Droid {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.0.0.73")]
    public partial class Resource {
        
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        private Resource() {
        }
        
        public partial class Drawable {
            
            private Drawable() {
            }
            
            // aapt resource value: 0x7f080060
            public const int balu_pin_accepting_referrals = 2131230816;
            
            // aapt resource value: 0x7f080061
            public const int balu_pin_static = 2131230817;
        }
        
        public partial class Id {
            
            private Id() {
            }
            
            // aapt resource value: 0x7f0a0030
            public const int action_bar = 2131361840;
        }
        
        public partial class Style {
            
            // aapt resource value: 0x7f1300e8
            public const int MainTheme = 2131951848;
        }
        
        public partial class Styleable {
            
            private Styleable() {
            }
        }
        
        public partial class Xml {
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
            
            // aapt resource value: 0x7f120000
            public const int image_share_filepaths = 2131886080;
            
            // aapt resource value: 0x7f120001
            public const int network_security_config = 2131886081;
            
            // aapt resource value: 0x7f120002
            public const int provider_paths = 2131886082;
            
            // aapt resource value: 0x7f120003
            public const int standalone_badge = 2131886083;
            
            // aapt resource value: 0x7f120004
            public const int standalone_badge_gravity_bottom_end = 2131886084;
            
            // aapt resource value: 0x7f120005
            public const int standalone_badge_gravity_bottom_start = 2131886085;
            
            // aapt resource value: 0x7f120006
            public const int standalone_badge_gravity_top_start = 2131886086;
            
            // aapt resource value: 0x7f120007
            public const int standalone_badge_offset = 2131886087;
            
            // aapt resource value: 0x7f120008
            public const int xamarin_essentials_fileprovider_file_paths = 2131886088;
        }
    }
}
#pragma warning restore 1591
