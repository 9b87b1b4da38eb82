namespace PelnoNor.WPF.providers.AlvonixProvider.localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AlvonixProviderLoc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AlvonixProviderLoc() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PelnoNor.WPF.providers.AlvonixProvider.localization.AlvonixProviderLoc", typeof(AlvonixProviderLoc).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Colors_Blue {
            get {
                return ResourceManager.GetString("Colors.Blue", resourceCulture);
            }
        }

        public static string Colors_Cyan {
            get {
                return ResourceManager.GetString("Colors.Cyan", resourceCulture);
            }
        }
        
        public static string Colors_Green {
            get {
                return ResourceManager.GetString("Colors.Green", resourceCulture);
            }
        }

        public static string Colors_Magenta {
            get {
                return ResourceManager.GetString("Colors.Magenta", resourceCulture);
            }
        }
        
        public static string Colors_Off {
            get {
                return ResourceManager.GetString("Colors.Off", resourceCulture);
            }
        }

        public static string Colors_Red {
            get {
                return ResourceManager.GetString("Colors.Red", resourceCulture);
            }
        }

        public static string Colors_Yellow {
            get {
                return ResourceManager.GetString("Colors.Yellow", resourceCulture);
            }
        }

        public static string LongDescription {
            get {
                return ResourceManager.GetString("LongDescription", resourceCulture);
            }
        }

        public static string AlvonixColorAction_SettingsStringTitle {
            get {
                return ResourceManager.GetString("AlvonixColorAction.SettingsStringTitle", resourceCulture);
            }
        }

        public static string AlvonixColorActionDescription {
            get {
                return ResourceManager.GetString("AlvonixColorActionDescription", resourceCulture);
            }
        }

        public static string AlvonixColorActionName {
            get {
                return ResourceManager.GetString("AlvonixColorActionName", resourceCulture);
            }
        }

        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NotConnectedWarningPopup_Description {
            get {
                return ResourceManager.GetString("NotConnectedWarningPopup.Description", resourceCulture);
            }
        }

        public static string NotConnectedWarningPopup_Title {
            get {
                return ResourceManager.GetString("NotConnectedWarningPopup.Title", resourceCulture);
            }
        }
        
        public static string ShortDescription {
            get {
                return ResourceManager.GetString("ShortDescription", resourceCulture);
            }
        }
    }
}
