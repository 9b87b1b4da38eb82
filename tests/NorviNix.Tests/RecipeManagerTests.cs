using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Recipes;
using PelnoNor.WPF;
using Xunit;

namespace NorviNix.Tests
{
    public class RecipeManagerTests
    {
        [Fact]
        public void UserRecipeIsSavedReloadedAndRemoved()
        {
            using var folder = new TempFolder();
            var manager = new RecipeManager(folder.Path);
            var recipe = new Recipe("PRODUCT", new List<Tuple<TriggerPath, List<ActionData>>>
            {
                new Tuple<TriggerPath, List<ActionData>>(new TriggerPath(null, "PROVIDER", "CLICK"), new List<ActionData>
                {
                    new ActionData("AUDIO", "TOGGLE", "<SettingsObject><AffectAll>true</AffectAll></SettingsObject>"),
                    new ActionData("SPOTIFY", "PAUSE", null)
                })
            }, "BookIcon")
            {
                Name = "Mine",
                Description = "My own"
            };
            manager.AddRecipe(recipe);
            manager.SaveRecipes();

            var reloaded = new RecipeManager(folder.Path);

            // Only the user's recipe is written; the built-in ones are there again from code.
            var loaded = Assert.Single(reloaded.UserRecipes);
            Assert.Equal(manager.BuiltinRecipes.Count, reloaded.BuiltinRecipes.Count);
            Assert.Equal(("Mine", "My own", true, "BookIcon", "PRODUCT"),
                (loaded.Name, loaded.Description, loaded.Removable, loaded.IconPath, loaded.ProductUniqueString));
            var (path, actions) = Assert.Single(loaded.TriggerActionLists);
            Assert.Equal(((string)null, "PROVIDER", "CLICK"), (path.DeviceUniqueString, path.ProviderUniqueString, path.TriggerUniqueString));
            Assert.Equal(new[] { ("AUDIO", "TOGGLE", "<SettingsObject><AffectAll>true</AffectAll></SettingsObject>"), ("SPOTIFY", "PAUSE", null) },
                actions.Select(a => (a.ProviderUniqueString, a.UniqueString, a.Settings)));

            reloaded.RemoveRecipe(loaded);
            reloaded.SaveRecipes();
            Assert.Empty(new RecipeManager(folder.Path).UserRecipes);
        }

        /// <summary>
        /// One built-in recipe per product; none can be removed, and each binds triggers that the
        /// devices have to at least one action.
        /// </summary>
        [Fact]
        public void BuiltinRecipesAreOnePerProductAndBindRealTriggers()
        {
            using var folder = new TempFolder();
            var builtin = new RecipeManager(folder.Path).BuiltinRecipes;
            var triggers = DeviceTriggers.All().Select(t => t.UniqueString).ToList();

            Assert.Equal(builtin.Count, builtin.Select(r => r.ProductUniqueString).Distinct().Count());
            Assert.All(builtin, r =>
            {
                Assert.False(r.Removable);
                Assert.NotEmpty(r.TriggerActionLists);
                Assert.All(r.TriggerActionLists, t =>
                {
                    Assert.Contains(t.Item1.TriggerUniqueString, triggers);
                    Assert.NotEmpty(t.Item2);
                });
            });
        }

        [Fact]
        public void UnreadableRecipesFileGivesNoUserRecipes()
        {
            using var folder = new TempFolder();
            Directory.CreateDirectory(folder.Path);
            File.WriteAllText(Path.Combine(folder.Path, "recipes.json"), "[{ not json");

            var manager = new RecipeManager(folder.Path);

            Assert.Empty(manager.UserRecipes);
            Assert.NotEmpty(manager.BuiltinRecipes);
        }
    }
}
