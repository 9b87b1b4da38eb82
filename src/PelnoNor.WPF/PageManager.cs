using System;
using System.Collections.Generic;
using PelnoNor.Localization;
using PelnoNor.WPF.controls;
using PelnoNor.WPF.pages;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF
{
    /// <summary>
    /// The navigation of the main window: a stack of pages whose top is shown. The default page
    /// and the four tab panels are built once here and live as long as the window; every other
    /// page is disposed when it leaves the stack.
    /// </summary>
    public class PageManager
    {
        private static PageManager _instance;

        /// <summary>
        /// Null until Initialize has run.
        /// </summary>
        public static PageManager Instance => _instance;

        private readonly MainWindow _mainWindow;
        private readonly List<DisposableUserControl> _pages = new List<DisposableUserControl>();

        public DefaultPage DefaultPageInstance { get; }

        public TitlePanel RecipePageTitlePanel { get; }

        public TitlePanel ProviderPageTitlePanel { get; }

        public TitlePanel SettingsPageTitlePanel { get; }

        public TitlePanel HelpPageTitlePanel { get; }

        /// <summary>
        /// Raised with the page now shown, after every SetPage, AddPage and SetPreviousPage.
        /// </summary>
        public event EventHandler<DisposableUserControl> PageChanged;

        /// <summary>
        /// Builds the one PageManager for the window. Instance is still null while the pages are
        /// built here, which is why the tab pages that need the PageManager are handed it.
        /// </summary>
        public static void Initialize(MainWindow mainWindow)
        {
            _instance = new PageManager(mainWindow);
        }

        private PageManager(MainWindow mainWindow)
        {
            _mainWindow = mainWindow;

            DefaultPageInstance = new DefaultPage();
            RecipePageTitlePanel = new TitlePanel(
                new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:Sidebar.RecipesTabTitle")),
                new RecipePage(this), false);
            ProviderPageTitlePanel = new TitlePanel(
                new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:Sidebar.ProvidersTabTitle")),
                new ProviderPage(this), false);
            SettingsPageTitlePanel = new TitlePanel(
                new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:Sidebar.SettingsTabTitle")),
                new SettingsPage(), false);
            HelpPageTitlePanel = new TitlePanel(
                new LocalizableString(new LocExtension("NorviNix:localization.AlvonixLoc:Sidebar.HelpTabTitle")),
                new HelpPage(), false);

            // The window starts on the default page, which it takes itself.
            _pages.Add(DefaultPageInstance);
        }

        /// <summary>
        /// Makes the page the only one on the stack; the pages it replaces are disposed.
        /// </summary>
        public void SetPage(DisposableUserControl page)
        {
            foreach (var oldPage in _pages)
            {
                if (oldPage != page)
                {
                    DisposePage(oldPage);
                }
            }

            _pages.Clear();
            _pages.Add(page);
            ShowCurrentPage();
        }

        /// <summary>
        /// Shows the page on top of the current one, which the back button returns to.
        /// </summary>
        public void AddPage(DisposableUserControl page)
        {
            _pages.Add(page);
            ShowCurrentPage();
        }

        /// <summary>
        /// Closes the current page and shows the one below it. The last page stays.
        /// </summary>
        public void SetPreviousPage()
        {
            if (_pages.Count < 2)
            {
                return;
            }

            var currentPage = _pages[_pages.Count - 1];
            _pages.RemoveAt(_pages.Count - 1);
            DisposePage(currentPage);
            ShowCurrentPage();
        }

        private void ShowCurrentPage()
        {
            var currentPage = _pages[_pages.Count - 1];
            _mainWindow.SetCurrentView(currentPage);
            PageChanged?.Invoke(this, currentPage);
        }

        private void DisposePage(DisposableUserControl page)
        {
            // The default page and the tab panels are shown again later, so they are kept.
            if (page == DefaultPageInstance || page == RecipePageTitlePanel || page == ProviderPageTitlePanel ||
                page == SettingsPageTitlePanel || page == HelpPageTitlePanel)
            {
                return;
            }

            page.Dispose();
        }
    }
}
