using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelnoNor.Devices;
using PelnoNor.WPF.providers.SpotifyProvider.ui.settings;
using PelnoNor.WPF.providers.SpotifyProvider.ui.smallDisplays;
using PelnoNor.WPF.providers.SpotifyProvider.utils;
using PelnoNor.Localization;
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using PelnoNor.Providers.UI;
using Action = PelnoNor.Providers.Actions.Action;

namespace PelnoNor.WPF.providers.SpotifyProvider.actions {
  /// <summary>
  /// Mirrors NextTrackAction with Left in place of Right: Ctrl+Left for the desktop app, Alt+Left
  /// for the web player.
  /// </summary>
  public class PreviousTrackAction : Action {
    private readonly PreviousTrackActionFactory _factory;
    private readonly PreviousTrackActionSettings _settings = new PreviousTrackActionSettings();
    private readonly SpotifyProvider _provider;
    private readonly PreviousTrackActionSmallDisplay _smallDisplay;

    public override UserControl Settings => _settings;

    public override IActionFactory Factory => _factory;

    public override IProvider Provider => _provider;

    public override LocalizableString Name { get; }

    public override LocalizableString Description { get; }

    public override ProviderIcon ProviderIcon { get; }

    public override UserControl SmallDisplay => _smallDisplay;

    public PreviousTrackAction([NotNull] PreviousTrackActionFactory factory,
                               [NotNull] SpotifyProvider provider) {
      _factory = factory;
      _provider                 = provider;
      Name             = _factory.Name;
      Description      = _factory.Description;
      ProviderIcon     = provider.Icon?.Copy();
      // The small display shares the settings object, so it shows the same desktop/web choice.
      _smallDisplay = new PreviousTrackActionSmallDisplay(_settings);
    }

    /// <summary>
    /// A false result makes the factory discard the action.
    /// </summary>
    public Boolean LoadSettings([CanBeNull] String settings)
      => _settings.DeserializeSettings(settings);

    public override String GetSettings() => _settings.SerializeSettings();

    /// <summary>
    /// Uses SavedDesktopApp so only committed settings drive normal button presses.
    /// </summary>
    public override Boolean Execute(IDevice device)
    {
      // False selects the web player shortcut.
      if (!_settings.SavedDesktopApp)
      {
        var webKey = Key.Left;
        var webModifier = Key.LeftAlt;
        KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(webKey), KeyInterop.VirtualKeyFromKey(webModifier));
        return true;
      }


      var desktopKey = Key.Left;
      var desktopModifier = Key.LeftCtrl;
      KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(desktopKey), KeyInterop.VirtualKeyFromKey(desktopModifier));

      return true;
    }

    /// <summary>
    /// Uses the live DesktopApp value so an unsaved choice can be tested.
    /// </summary>
    public override Boolean ExecuteUnsaved([NotNull] IDevice device) {
      if (!_settings.DesktopApp)
      {
        var webKey = Key.Left;
        var webModifier = Key.LeftAlt;
        KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(webKey), KeyInterop.VirtualKeyFromKey(webModifier));
        return true;
      }

      var desktopKey = Key.Left;
      var desktopModifier = Key.LeftCtrl;
      KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(desktopKey), KeyInterop.VirtualKeyFromKey(desktopModifier));
      return true;
    }

    /// <summary>
    /// Commits the edited choice; RestoreSaved reverts to the last committed one.
    /// </summary>
    public override void SaveSettings() {
      _settings.Save();
    }

    public override void RestoreSaved()
    {
      _settings.Restore();
    }

    protected override void Dispose(Boolean disposing) {
      if (Disposed) return;

      // Managed disposal only when disposing is true; the Disposed flag makes repeated calls
      // harmless.
      if (disposing) _smallDisplay.Dispose();

      Disposed = true;
    }
  }
}
