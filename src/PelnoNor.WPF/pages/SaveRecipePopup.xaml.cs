using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using PelnoNor.Devices;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Recipes;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// Asks for a name and a description and saves the device's current actions as a user
    /// recipe for its product.
    /// </summary>
    public partial class SaveRecipePopup : Popup
    {
        private readonly IDevice _device;

        public SaveRecipePopup(IDevice device)
        {
            _device = device;
            InitializeComponent();
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            // The actions are stored as data, so the recipe does not hold the live actions.
            var triggerActionLists = TriggerManager.Instance.GetDeviceActions(_device)
                .Select(pair => new Tuple<TriggerPath, List<ActionData>>(
                    pair.Key,
                    pair.Value.Select(a => new ActionData(a.Provider.UniqueString, a.Factory.UniqueString, a.GetSettings())).ToList()))
                .ToList();

            var recipe = new Recipe(_device.Factory.UniqueString, triggerActionLists)
            {
                Name = NameBox.Text,
                Description = DescriptionBox.Text
            };

            RecipeManager.Instance.AddRecipe(recipe);
            RecipeManager.Instance.SaveRecipes();
            IsOpen = false;
        }
    }
}
