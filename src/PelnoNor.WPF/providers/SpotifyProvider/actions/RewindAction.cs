using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelnoNor.Devices;
using PelnoNor.WPF.providers.SpotifyProvider.utils;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using Action = PelnoNor.Providers.Actions.Action;

namespace PelnoNor.WPF.providers.SpotifyProvider.actions {
  /// <summary>
  /// Sends Shift+Left to seek backward; it has no settings and no small display.
  /// </summary>
  public class RewindAction : Action {
    private readonly RewindActionFactory _factory;
    private readonly SpotifyProvider      _provider;

    public override UserControl Settings => null;

    public override IActionFactory Factory => _factory;

    public override IProvider Provider => _provider;

    public override LocalizableString Name { get; }

    public override LocalizableString Description { get; }

    public override ProviderIcon ProviderIcon { get; }

    public override Boolean HasSmallDisplay => false;

    public RewindAction([NotNull] RewindActionFactory factory,
                             [NotNull] SpotifyProvider provider) {
      _factory = factory;
      _provider                 = provider;
      Name             = _factory.Name;
      Description      = _factory.Description;
      // Copies the provider icon per action; null if the provider has none.
      ProviderIcon     = provider.Icon?.Copy();
    }

    /// <summary>
    /// Always succeeds, so the factory never rejects this action, even for null input.
    /// </summary>
    public Boolean LoadSettings([CanBeNull] String settings) {
      return true;
    }

    /// <summary>
    /// Null because there is nothing to persist.
    /// </summary>
    public override String GetSettings() {
      return null;
    }

    public override Boolean Execute(IDevice device) {
      var key = System.Windows.Input.Key.Left;
      var modifier = System.Windows.Input.Key.LeftShift;
      KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(key), KeyInterop.VirtualKeyFromKey(modifier));
      return true;
    }

    /// <summary>
    /// No saved/unsaved distinction exists, so this defers to Execute.
    /// </summary>
    public override Boolean ExecuteUnsaved([NotNull] IDevice device) {
      Execute(device);
      return true;
    }

    public override void SaveSettings() {
    }

    public override void RestoreSaved() {
    }
  }
}
