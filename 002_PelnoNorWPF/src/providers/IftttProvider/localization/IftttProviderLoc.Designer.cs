namespace PelnoNor.WPF.providers.IftttProvider.localization {
    /// <summary>
    /// Strongly typed access to IftttProviderLoc.resx for the settings panel's XAML, in the form
    /// the resource builder writes. Only the keys the XAML shows.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class IftttProviderLoc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal IftttProviderLoc() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PelnoNor.WPF.providers.IftttProvider.localization.IftttProviderLoc", typeof(IftttProviderLoc).Assembly);
                    resourceMan = temp;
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

        public static string IftttTriggerAction_Settings_NeedLogin {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.NeedLogin", resourceCulture);
            }
        }

        public static string IftttTriggerAction_Settings_LogIn {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.LogIn", resourceCulture);
            }
        }

        public static string IftttTriggerAction_Settings_LogOut {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.LogOut", resourceCulture);
            }
        }

        public static string IftttTriggerAction_Settings_Loading {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.Loading", resourceCulture);
            }
        }

        public static string IftttTriggerAction_Settings_CurrentEmail {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.CurrentEmail", resourceCulture);
            }
        }

        public static string IftttTriggerAction_Settings_IftttId {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.IftttId", resourceCulture);
            }
        }

        public static string IftttTriggerAction_Settings_CopyIdHint {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.CopyIdHint", resourceCulture);
            }
        }
    }
}
