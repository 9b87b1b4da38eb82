using System;
using System.Windows.Controls;
using PelnoNor.Devices;
using PelnoNor.Localization;
using PelnoNor.Providers.UI;

namespace PelnoNor.Providers.Actions
{
    /// <summary>
    /// One configured action bound to a trigger. Its settings exist twice: the saved values,
    /// which Execute uses, and the values being edited in Settings, which ExecuteUnsaved uses.
    /// </summary>
    public interface IAction : IDisposable
    {
        /// <summary>
        /// The settings view, or null when the action has no settings.
        /// </summary>
        UserControl Settings { get; }

        IActionFactory Factory { get; }

        IProvider Provider { get; }

        LocalizableString Name { get; }

        LocalizableString Description { get; }

        /// <summary>
        /// The action's own copy of its provider's icon, or null.
        /// </summary>
        ProviderIcon ProviderIcon { get; }

        bool HasSmallDisplay { get; }

        /// <summary>
        /// A small view of the saved settings, or null.
        /// </summary>
        UserControl SmallDisplay { get; }

        /// <summary>
        /// The saved settings as a string, which the factory's CreateFromSettings reads back.
        /// </summary>
        string GetSettings();

        bool Execute(IDevice device);

        bool ExecuteUnsaved(IDevice device);

        void SaveSettings();

        void RestoreSaved();
    }
}
