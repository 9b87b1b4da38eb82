/*
 * Lists the built-in and user recipes, filtered by a case-insensitive name search and sorted by
 * name, each paired with an icon looked up from application resources. UpdateRecipeList refills
 * both collections in place when the page is built, when the search box changes, and whenever the
 * RecipeManager's user recipe collection changes. Clicking a recipe opens its configuration page,
 * and the load button opens a device selection page for that recipe, both pushed through the
 * PageManager.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelnoNor.Recipes;
using PelnoNor.WPF.controls;
using WPFLocalizeExtension.Extensions;
using LocalizableString = PelnoNor.Localization.LocalizableString;

namespace PelnoNor.WPF.pages
{
    /// <summary>
    /// Interaction logic for RecipePage.xaml
    /// </summary>
    public partial class RecipePage : DisposableUserControl, INotifyPropertyChanged
    {
        private readonly PageManager _pageManager;
        private readonly RecipeManager _recipeManager = RecipeManager.Instance;

        /// <summary>
        /// Get-only collections keep the same instances, so bound views update through collection
        /// events and need no PropertyChanged for these properties.
        /// </summary>
        public ObservableCollection<RecipeWithIcon> IntegratedRecipes { get; } = [];
        public ObservableCollection<RecipeWithIcon> UserRecipes { get; } = [];

        public bool HasIntegratedRecipe { get; private set; }
        public bool HasUserRecipe { get; private set; }

        public string SearchText { get; set; } = "";

        public event PropertyChangedEventHandler? PropertyChanged;

        public RecipePage(PageManager pageManager)
        {
            _pageManager = pageManager;

            UpdateRecipeList();

            // Adding or removing a user recipe in the manager rebuilds both lists here, keeping
            // the current search filter.
            _recipeManager.UserRecipes.CollectionChanged += OnUserRecipesChanged;

            InitializeComponent();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnUserRecipesChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateRecipeList();
        }

        private void UpdateRecipeList()
        {
            // Clearing before refilling avoids duplicates; each Add raises its own collection
            // notification.
            IntegratedRecipes.Clear();
            foreach (var recipe in _recipeManager.BuiltinRecipes
                         .Where(p => p.Name.ToLower().Contains(SearchText.ToLower()))
                         .OrderBy(p => p.Name)
                         .ToList())
            {
                // IconPath is used as a resource key; the resource must be a Viewbox, and a null
                // result becomes an InvalidOperationException that stops the rebuild.
                var icon = (Viewbox?) Application.Current.FindResource(recipe.IconPath) ?? throw new InvalidOperationException();
                var recipeWithIcon = new RecipeWithIcon(recipe, icon);
                IntegratedRecipes.Add(recipeWithIcon);
            }
            UserRecipes.Clear();
            foreach (var recipe in _recipeManager.UserRecipes
                         .Where(p => p.Name.ToLower().Contains(SearchText.ToLower()))
                         .OrderBy(p => p.Name)
                         .ToList())
            {
                var icon = (Viewbox?) Application.Current.FindResource(recipe.IconPath) ?? throw new InvalidOperationException();
                var recipeWithIcon = new RecipeWithIcon(recipe, icon);
                UserRecipes.Add(recipeWithIcon);
            }

            // These flags only change after both lists are rebuilt, so each notification reports
            // the final state.
            HasIntegratedRecipe = IntegratedRecipes.Any();
            OnPropertyChanged("HasIntegratedRecipe");
            HasUserRecipe = UserRecipes.Any();
            OnPropertyChanged("HasUserRecipe");
        }

        private void OnRecipeClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
                return;

            // The clicked control's Tag carries the recipe; right clicks and other Tags are
            // ignored.
            if (((ContentControl) sender).Tag is not IRecipe recipe)
                return;

            _pageManager.AddPage(new TitlePanel(new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:RecipeConfigurationPage.TitlePanelTitle")),
                new RecipeConfigurationPage(recipe)));
        }

        private void OnLoadRecipeClick(object sender, RoutedEventArgs e)
        {
            var button = (Button) sender;
            if (button.Tag is not IRecipe recipe)
                return;

            // The recipe comes from the button's Tag, so each row's button carries its own recipe.
            _pageManager.AddPage(new TitlePanel(new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:LoadRecipeDeviceSelectionPage.TitlePanelTitle")),
                new LoadRecipeDeviceSelectionPage(recipe)));
        }

        /// <summary>
        /// SearchText is read only during the rebuild, so each keystroke refilters both lists from
        /// scratch.
        /// </summary>
        private void SearchBoxChange(object sender, TextChangedEventArgs e)
        {
            UpdateRecipeList();
        }
    }
}
