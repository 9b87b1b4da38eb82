/*
 * Shows the action factories of one chosen provider and, on a left click on one, opens the page
 * that sets up a new action from it. The constructor fills ProviderActionFactories before the XAML
 * is loaded, pairing each factory with its own copy of the provider icon. A click reads the
 * factory from the clicked control's Tag. It then pushes a titled
 * AddActionActionInitializationPage through the shared PageManager, carrying the trigger path
 * forward.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using PelnoNor.Devices.Interaction;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using PelnoNor.WPF.controls;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.pages
{
    public partial class AddActionActionSelectionPage
    {
        public IProvider Provider { get; }
        public ProviderIcon ProviderIcon { get; }
        public List<Tuple<UserControl, IActionFactory>> ProviderActionFactories { get; } =
            new List<Tuple<UserControl, IActionFactory>>();


        private readonly PageManager _pageManager = PageManager.Instance;
        private readonly ITrigger _trigger;
        private readonly TriggerPath _triggerPath;

        public AddActionActionSelectionPage(TriggerPath triggerPath, ITrigger trigger, IProvider provider)
        {
            _triggerPath = triggerPath;
            _trigger = trigger;
            Provider = provider;
            ProviderIcon = Provider.Icon?.Copy();

            // Runs before InitializeComponent because a plain List raises no change notifications,
            // so its items must already exist when the XAML reads it.
            InitializeActionFactories();
            InitializeComponent();
        }

        private void InitializeActionFactories()
        {
            foreach (var factory in Provider.ActionFactories)
            {
                // Each entry gets a fresh icon copy, since a WPF control can have only one visual
                // parent at a time.
                ProviderActionFactories.Add(
                    new Tuple<UserControl, IActionFactory>(
                        Provider.Icon?.Copy(),
                        factory
                    )
                    );
            }
        }

        private void OnActionClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            // A Tag that is not an IActionFactory makes the click do nothing.
            var actionFactory = ((ContentControl)sender).Tag as IActionFactory;

            if (actionFactory == null)
            {
                return;
            }

            // The title uses the localized format with the trigger's name as its only argument.
            // CreateNew builds a separate new action on every click.
            _pageManager.AddPage(new TitlePanel(
                //Translators:[AddActionActionSelectionPage][TitlePanel.TitleFormat]
                new LocalizableString(new LocExtension(
                    $"{Assembly.GetExecutingAssembly().GetName().Name}:localization.AlvonixLoc:AddAction.TitlePanelFormat")),
                new List<LocalizableString> { _trigger.Name },
                new AddActionActionInitializationPage(_triggerPath, actionFactory.CreateNew()), true));
        }
    }
}
