namespace PelnoNor.WPF.providers.IftttProvider.localization {
    /// <summary>
    /// Strongly typed access to IftttProviderLoc.resx for the settings panel's XAML, in the form
    /// the resource builder writes. Only the keys the XAML shows.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class IftttProviderLoc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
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

        public static string IftttTriggerAction_Settings_NeedLogin {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.NeedLogin");
            }
        }

        public static string IftttTriggerAction_Settings_LogIn {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.LogIn");
            }
        }

        public static string IftttTriggerAction_Settings_LogOut {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.LogOut");
            }
        }

        public static string IftttTriggerAction_Settings_Loading {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.Loading");
            }
        }

        public static string IftttTriggerAction_Settings_CurrentEmail {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.CurrentEmail");
            }
        }

        public static string IftttTriggerAction_Settings_IftttId {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.IftttId");
            }
        }

        public static string IftttTriggerAction_Settings_CopyIdHint {
            get {
                return ResourceManager.GetString("IftttTriggerAction.Settings.CopyIdHint");
            }
        }
    }
}
