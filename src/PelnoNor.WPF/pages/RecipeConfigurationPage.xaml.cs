/*
 * Shows one stored recipe by finding its icon in the application resources, then grouping the
 * recipe's trigger-to-action bindings under the interaction providers of the recipe's device. The
 * constructor fills RecipeIcon and Providers before InitializeComponent, so both are set when the
 * XAML is built. Load pushes a device-selection page for this recipe. Delete removes the recipe,
 * saves the recipe store and returns to the previous page.
 */
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using PelnoNor.Recipes;
using PelnoNor.WPF.controls;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.pages
{
    public class RecipeWithIcon
    {
        public IRecipe Recipe { get; }
        public Viewbox Icon { get; }

        public RecipeWithIcon(IRecipe recipe, Viewbox icon)
        {
            Recipe = recipe;
            Icon = icon;
        }
    }

    /// <summary>
    /// Pairs an action factory with the copied icon of the provider that owns it.
    /// </summary>
    public class ActionFactoryWithIcon
    {
        public IActionFactory ActionFactory { get; }
        public UserControl Icon { get; }

        public ActionFactoryWithIcon(IActionFactory actionFactory, UserControl icon)
        {
            ActionFactory = actionFactory;
            Icon = icon;
        }
    }

    public partial class RecipeConfigurationPage : DisposableUserControl
    {
        private readonly DeviceManager _deviceManager = DeviceManager.Instance;
        private readonly ProviderManager _providerManager = ProviderManager.Instance;
        private readonly RecipeManager _recipeManager = RecipeManager.Instance;
        private readonly PageManager _pageManager = PageManager.Instance;

        public IRecipe Recipe { get; }
        /// <summary>
        /// Starts as an empty list and stays empty when the recipe's product has no known device
        /// factory.
        /// </summary>
        public List<InteractionProviderWithTriggerAndActions> Providers { get; private set; } = new List<InteractionProviderWithTriggerAndActions>();
        public Viewbox RecipeIcon { get; }

        public RecipeConfigurationPage(IRecipe recipe)
        {
            Recipe = recipe;
            // If the resource resolves to null, construction stops with InvalidOperationException.
            if ((Viewbox)Application.Current.FindResource(recipe.IconPath) is not {} icon)
            {
                throw new InvalidOperationException();
            }
            RecipeIcon = icon;
            InitializeRecipeInfo();
            InitializeComponent();
        }

        private void InitializeRecipeInfo()
        {
            if (_deviceManager.GetDeviceFactoryByUniqueString(Recipe.ProductUniqueString) is not {} deviceFactory)
            {
                return;
            }

            List<InteractionProviderWithTriggerAndActions> providers = new List<InteractionProviderWithTriggerAndActions>();

            // Every provider of the device gets an entry, even one whose triggers have no actions;
            // that entry has HasTriggerWithAction false and ActionCount 0.
            foreach (IInteractionProvider? provider in deviceFactory.InteractionManager.Providers)
            {
                List<TriggerWithActionList> triggersWithActionLists = new List<TriggerWithActionList>();
                foreach (ITrigger? trigger in provider.Triggers)
                {
                    // A binding must match both the provider and the trigger unique strings, and
                    // the first match wins. A trigger with no binding, or with an empty action
                    // list, is left out.
                    if (Recipe.TriggerActionLists.FirstOrDefault(t => t.Item1.ProviderUniqueString == provider.UniqueString && t.Item1.TriggerUniqueString == trigger.UniqueString)?.Item2 is not {} actions ||
                        !actions.Any())
                    {
                        continue;
                    }

                    List<ActionFactoryWithIcon> factoriesWithIcon = new List<ActionFactoryWithIcon>();
                    foreach (ActionData action in actions)
                    {
                        // An action whose provider or factory cannot be resolved is dropped
                        // without notice, so a trigger can end up listing fewer actions than the
                        // recipe stores, even none.
                        if (_providerManager.GetProviderByUniqueString(action.ProviderUniqueString) is not {} actionProvider)
                        {
                            continue;
                        }

                        if (_providerManager.GetActionFactoryByUniqueString(action.ProviderUniqueString, action.UniqueString) is not {} actionFactory)
                        {
                            continue;
                        }

                        factoriesWithIcon.Add(new ActionFactoryWithIcon(actionFactory, actionProvider.Icon?.Copy()));
                    }
                    triggersWithActionLists.Add(new TriggerWithActionList(trigger, factoriesWithIcon));
                }

                // Example: two kept triggers with 2 and 3 resolved actions give
                // HasTriggerWithAction true and ActionCount 5.
                providers.Add(new InteractionProviderWithTriggerAndActions(provider, triggersWithActionLists, triggersWithActionLists.Any(), triggersWithActionLists.Sum(t => t.Actions.Count)));
            }

            Providers = providers;
        }

        private void OnLoadClick(object sender, RoutedEventArgs e)
        {
            _pageManager.AddPage(new TitlePanel(new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:LoadRecipeDeviceSelectionPage.TitlePanelTitle")), new LoadRecipeDeviceSelectionPage(Recipe), true, null));
        }

        private void OnDeleteClick(object sender, RoutedEventArgs e)
        {
            // The recipe is removed and saved before navigating back, so the deletion is stored
            // even though this page is left.
            _recipeManager.RemoveRecipe(Recipe);
            _recipeManager.SaveRecipes();
            _pageManager.SetPreviousPage();
        }
    }
}
