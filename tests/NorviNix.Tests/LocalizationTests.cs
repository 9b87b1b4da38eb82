using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using PelnoNor.Localization;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using Xunit;

namespace NorviNix.Tests
{
    /// <summary>
    /// The app's texts through LocalizableString and its real resources. The culture is global,
    /// so everything that switches it is in one test.
    /// </summary>
    public class LocalizationTests
    {
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");
        private static readonly CultureInfo Latvian = CultureInfo.GetCultureInfo("lv-LV");

        [Fact]
        public void TextsFollowTheCultureAndAnnounceTheChange()
        {
            var brightness = new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:Settings.Brightness"));
            var title = new LocalizableString(new LocalizableString("{0} - {1}"), new List<LocalizableString>
            {
                new LocalizableString("NorviNix"),
                brightness
            });
            var triggers = DeviceTriggers.All();
            var changed = new List<string>();
            brightness.PropertyChanged += (s, e) => changed.Add("brightness " + e.PropertyName);
            title.PropertyChanged += (s, e) => changed.Add("title " + e.PropertyName);

            var previous = LocalizeDictionary.Instance.Culture;
            try
            {
                LocalizeDictionary.Instance.Culture = English;
                Assert.Equal("Brightness", brightness.Text);
                Assert.Equal("NorviNix - Brightness", title.Text);
                var englishNames = triggers.Select(t => t.Name.Text).ToList();

                changed.Clear();
                LocalizeDictionary.Instance.Culture = Latvian;
                Assert.Equal("Spilgtums", brightness.Text);
                Assert.Equal("NorviNix - Spilgtums", title.Text);
                Assert.Equal(new[] { "brightness Text", "title Text" }, changed.OrderBy(c => c));

                // Every trigger name is a resolved text in both languages, not its key.
                var latvianNames = triggers.Select(t => t.Name.Text).ToList();
                Assert.All(englishNames.Concat(latvianNames), n => Assert.DoesNotContain("NorviNix:", n));
            }
            finally
            {
                LocalizeDictionary.Instance.Culture = previous;
            }
        }

        /// <summary>
        /// The settings page offers Latvian: every dictionary of the app has every key in it.
        /// </summary>
        [Fact]
        public void EveryEnglishTextHasALatvianOne()
        {
            var assembly = Assembly.Load("NorviNix");
            var dictionaries = assembly.GetManifestResourceNames()
                .Where(n => n.EndsWith("Loc.resources"))
                .Select(n => n.Substring(0, n.Length - ".resources".Length))
                .ToList();
            Assert.NotEmpty(dictionaries);

            var missing = new List<string>();
            foreach (var dictionary in dictionaries)
            {
                var manager = new ResourceManager(dictionary, assembly);
                var latvian = manager.GetResourceSet(Latvian, true, false)?.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToHashSet()
                              ?? new HashSet<string>();
                missing.AddRange(manager.GetResourceSet(CultureInfo.InvariantCulture, true, false).Cast<DictionaryEntry>()
                    .Select(e => (string)e.Key)
                    .Where(k => !latvian.Contains(k))
                    .Select(k => dictionary + ":" + k));
            }

            Assert.Empty(missing);
        }

        /// <summary>
        /// Every {lex:Loc ...} label of the app's XAML names a dictionary and key that resolve,
        /// so no page shows a raw key.
        /// </summary>
        [Fact]
        public void EveryXamlLabelKeyResolves()
        {
            var appFolder = Path.GetFullPath(Path.Combine(SourceFolder(), "../../src/PelnoNor.WPF"));
            var keys = Directory.GetFiles(appFolder, "*.xaml", SearchOption.AllDirectories)
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"\{lex:Loc ([^}]+)\}").Select(m => m.Groups[1].Value))
                .Distinct()
                .ToList();
            Assert.True(keys.Count > 70);

            Assert.Empty(keys.Where(k => new LocExtension(k).GetLocalizedValue() == k));
        }

        private static string SourceFolder([CallerFilePath] string path = "") => Path.GetDirectoryName(path);
    }
}
