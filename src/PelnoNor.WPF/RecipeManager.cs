using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using log4net;
using Newtonsoft.Json;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Recipes;

namespace PelnoNor.WPF
{
    /// <summary>
    /// The recipes offered on the recipe page: the built-in ones, one per product, and the user's
    /// own, which are kept in recipes.json beside the config file.
    /// </summary>
    public class RecipeManager
    {
        private static readonly ILog Log = LogManager.GetLogger("RecipeManager");

        public static RecipeManager Instance => LazyInstance.Value;

        // Products, interaction providers and triggers the built-in recipes bind to.
        private const string NorviNixFactoryUniqueString = "CLLWFUZ8A0000A805KQ2N7X4M";
        private const string NorviNixTopLeftUniqueString = "CLBWDEQF900026W05E00PN0MK";
        private const string NorviNixTopRightUniqueString = "CLBWDEU6C00036W05Z6I2SM14";
        private const string NorviNixBottomLeftUniqueString = "CLBWDEAKY00006W05JQKN5W1E";
        private const string NorviNixBottomRightUniqueString = "CLBWDEL8B00016W05MVPC1XQU";
        private const string NorviNixClickUniqueString = "CLC0L7MBK00001C05NUQB2VK7";
        private const string MuteButtonFactoryUniqueString = "CLLWFVL320000B805UEY26F2D";
        private const string MuteButtonEntireUniqueString = "CLBWE2K7Q00076W05GD3MVA1T";
        private const string MuteButtonClickUniqueString = "CLC0MNSZ700031C05W5VVH9YW";

        // Providers and action types the built-in recipes use, with the settings they read.
        private const string AudioProviderUniqueString = "CLWTJESN40000W889ONVD4X6O";
        private const string AudioToggleUniqueString = "CLWTWGRSI0003W8894FKS7ZBO";
        private const string AudioAllMicrophonesSettings = "<SettingsObject><AffectAll>true</AffectAll><SelectedDeviceId></SelectedDeviceId></SettingsObject>";
        private const string SpotifyProviderUniqueString = "CLLV5TZ4V0001HC05PXQMUFH6";
        private const string SpotifyTogglePauseUniqueString = "CLLVB7BBW00087S05VCF7S9SL";
        private const string SpotifyPreviousTrackUniqueString = "CLLVB76JS00067S05NE11HJ8A";
        private const string SpotifyNextTrackUniqueString = "CLLVB740U00057S05OMGTDFDY";
        private const string SpotifyDesktopAppSettings = "<SettingsObject><DesktopApp>true</DesktopApp></SettingsObject>";

        private readonly string _recipesPath;

        public List<IRecipe> BuiltinRecipes { get; }

        public ObservableCollection<IRecipe> UserRecipes { get; } = new ObservableCollection<IRecipe>();

        private RecipeManager() : this(ConfigManager.Instance.FolderPath)
        {
        }

        internal RecipeManager(string folderPath)
        {
            _recipesPath = Path.Combine(folderPath, "recipes.json");
            BuiltinRecipes = CreateBuiltinRecipes();
            LoadRecipes();
        }

        /// <summary>
        /// A recipe's trigger paths leave the device out: loading a recipe puts in the device it is
        /// loaded onto.
        /// </summary>
        private static List<IRecipe> CreateBuiltinRecipes()
        {
            return new List<IRecipe>
            {
                new Recipe(NorviNixFactoryUniqueString, new List<Tuple<TriggerPath, List<ActionData>>>
                {
                    ClickRecipeEntry(NorviNixTopLeftUniqueString, NorviNixClickUniqueString,
                        new ActionData(AudioProviderUniqueString, AudioToggleUniqueString, AudioAllMicrophonesSettings)),
                    ClickRecipeEntry(NorviNixTopRightUniqueString, NorviNixClickUniqueString,
                        new ActionData(SpotifyProviderUniqueString, SpotifyTogglePauseUniqueString, null)),
                    ClickRecipeEntry(NorviNixBottomLeftUniqueString, NorviNixClickUniqueString,
                        new ActionData(SpotifyProviderUniqueString, SpotifyPreviousTrackUniqueString, SpotifyDesktopAppSettings)),
                    ClickRecipeEntry(NorviNixBottomRightUniqueString, NorviNixClickUniqueString,
                        new ActionData(SpotifyProviderUniqueString, SpotifyNextTrackUniqueString, SpotifyDesktopAppSettings)),
                })
                {
                    Name = "Microphone and music",
                    Description = "Top left mutes or unmutes every microphone, top right plays or pauses Spotify, the bottom sectors skip to the previous or next track.",
                    Removable = false
                },
                new Recipe(MuteButtonFactoryUniqueString, new List<Tuple<TriggerPath, List<ActionData>>>
                {
                    ClickRecipeEntry(MuteButtonEntireUniqueString, MuteButtonClickUniqueString,
                        new ActionData(AudioProviderUniqueString, AudioToggleUniqueString, AudioAllMicrophonesSettings)),
                })
                {
                    Name = "Microphone mute",
                    Description = "A click mutes or unmutes every microphone.",
                    Removable = false
                }
            };
        }

        private static Tuple<TriggerPath, List<ActionData>> ClickRecipeEntry(string providerUniqueString, string triggerUniqueString, ActionData action)
        {
            return new Tuple<TriggerPath, List<ActionData>>(new TriggerPath(null, providerUniqueString, triggerUniqueString),
                new List<ActionData> { action });
        }

        private void LoadRecipes()
        {
            if (!File.Exists(_recipesPath))
            {
                return;
            }

            try
            {
                var recipes = JsonConvert.DeserializeObject<List<Recipe>>(File.ReadAllText(_recipesPath));
                foreach (var recipe in recipes ?? new List<Recipe>())
                {
                    UserRecipes.Add(recipe);
                }
            }
            catch (Exception e)
            {
                Log.Error($"Could not read recipes file {_recipesPath}.", e);
            }
        }

        public void AddRecipe(IRecipe recipe)
        {
            UserRecipes.Add(recipe);
        }

        public void RemoveRecipe(IRecipe recipe)
        {
            UserRecipes.Remove(recipe);
        }

        /// <summary>
        /// Writes every user recipe; built-in recipes are never written.
        /// </summary>
        public void SaveRecipes()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_recipesPath));
            File.WriteAllText(_recipesPath, JsonConvert.SerializeObject(UserRecipes.ToList(), Formatting.Indented));
        }

        private static readonly Lazy<RecipeManager> LazyInstance = new Lazy<RecipeManager>(() => new RecipeManager());
    }
}
