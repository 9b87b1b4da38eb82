// Stand-in for WPFLocalizeExtension's LocExtension (the package is not served here).
// A key "Assembly:Dictionary:Key" names an assembly, the embedded .resources whose name ends
// with Dictionary, and a key in it; the value is read in LocalizeDictionary.Instance.Culture.
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using WPFLocalizeExtension.Engine;

namespace WPFLocalizeExtension.Extensions
{
    public class LocExtension
    {
        public string Key { get; }

        public LocExtension(string key)
        {
            Key = key;
        }

        /// <summary>
        /// The localized text for Key in the current culture, or the key itself when it does not
        /// resolve.
        /// </summary>
        public string GetLocalizedValue()
        {
            var parts = Key.Split(':');
            if (parts.Length != 3)
            {
                return Key;
            }

            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == parts[0]);
            try
            {
                assembly ??= Assembly.Load(parts[0]);
            }
            catch (Exception)
            {
                return Key;
            }

            var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(parts[1] + ".resources"));
            if (resourceName == null)
            {
                return Key;
            }

            var manager = new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), assembly);
            return manager.GetString(parts[2], LocalizeDictionary.Instance.Culture) ?? Key;
        }
    }
}
