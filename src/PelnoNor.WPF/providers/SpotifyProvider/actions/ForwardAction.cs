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
  /// Sends Shift+Right to seek forward; there is no web/desktop choice, so the action keeps no
  /// settings and no small display.
  /// </summary>
  public class ForwardAction : Action {
    private readonly ForwardActionFactory _factory;
    private readonly SpotifyProvider      _provider;

    public override UserControl Settings => null;

    public override IActionFactory Factory => _factory;

    public override IProvider Provider => _provider;

    public override LocalizableString Name { get; }

    public override LocalizableString Description { get; }

    public override ProviderIcon ProviderIcon { get; }

    public override Boolean HasSmallDisplay => false;

    public ForwardAction([NotNull] ForwardActionFactory factory,
                             [NotNull] SpotifyProvider provider) {
      _factory = factory;
      _provider                 = provider;
      Name             = _factory.Name;
      Description      = _factory.Description;
      // Copies the provider icon so each action owns its own; stays null when the provider has no
      // icon.
      ProviderIcon     = provider.Icon?.Copy();
    }

    /// <summary>
    /// Nothing to parse, so any string, including null, loads successfully.
    /// </summary>
    public Boolean LoadSettings([CanBeNull] String settings) {
      return true;
    }

    /// <summary>
    /// Null because there is no state to persist.
    /// </summary>
    public override String GetSettings() {
      return null;
    }

    public override Boolean Execute(IDevice device) {
      var key = Key.Right;
      var modifier = Key.LeftShift;
      // Both keys go through KeyInterop so KeyHandler receives Win32 virtual-key codes, not WPF
      // Key values.
      KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(key), KeyInterop.VirtualKeyFromKey(modifier));
      return true;
    }

    /// <summary>
    /// With no settings there is no saved/unsaved split, so this just runs Execute.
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
