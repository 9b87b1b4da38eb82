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
  /// Sends Ctrl+Right to the desktop app or Alt+Right to the web player, depending on the
  /// DesktopApp setting.
  /// </summary>
  public class NextTrackAction : Action {
    private readonly NextTrackActionFactory _factory;
    private readonly NextTrackActionSettings _settings = new NextTrackActionSettings();
    private readonly SpotifyProvider _provider;
    private readonly NextTrackActionSmallDisplay _smallDisplay;

    public override UserControl Settings => _settings;

    public override IActionFactory Factory => _factory;

    public override IProvider Provider => _provider;

    public override LocalizableString Name { get; }

    public override LocalizableString Description { get; }

    public override ProviderIcon ProviderIcon { get; }

    public override UserControl SmallDisplay => _smallDisplay;

    public NextTrackAction([NotNull] NextTrackActionFactory factory,
                           [NotNull] SpotifyProvider provider) {
      _factory = factory;
      _provider                 = provider;
      Name             = _factory.Name;
      Description      = _factory.Description;
      ProviderIcon     = provider.Icon?.Copy();
      // The small display is given the same settings object, so it reflects edits made in the
      // settings control.
      _smallDisplay = new NextTrackActionSmallDisplay(_settings);
    }

    /// <summary>
    /// The result decides whether the factory returns an action at all.
    /// </summary>
    public Boolean LoadSettings([CanBeNull] String settings)
      => _settings.DeserializeSettings(settings);

    public override String GetSettings() => _settings.SerializeSettings();

    /// <summary>
    /// Reads SavedDesktopApp, the committed value, so unsaved edits in the settings control do not
    /// affect normal presses.
    /// </summary>
    public override Boolean Execute([NotNull] IDevice device) {
      // The web shortcut is the default when the saved flag is false.
      if (!_settings.SavedDesktopApp) {
        var webKey = Key.Right;
        var webModifier = Key.LeftAlt;
        KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(webKey), KeyInterop.VirtualKeyFromKey(webModifier));
        return true;
      }


      var desktopKey = Key.Right;
      var desktopModifier = Key.LeftCtrl;
      KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(desktopKey), KeyInterop.VirtualKeyFromKey(desktopModifier));

      return true;
    }

    /// <summary>
    /// Reads the live DesktopApp value so the user can try a choice before saving it.
    /// </summary>
    public override Boolean ExecuteUnsaved([NotNull] IDevice device) {
      if (!_settings.DesktopApp)
      {
        var webKey = Key.Right;
        var webModifier = Key.LeftAlt;
        KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(webKey), KeyInterop.VirtualKeyFromKey(webModifier));
        return true;
      }

      var desktopKey = Key.Right;
      var desktopModifier = Key.LeftCtrl;
      KeyHandler.SendKey(KeyInterop.VirtualKeyFromKey(desktopKey), KeyInterop.VirtualKeyFromKey(desktopModifier));
      return true;
    }

    /// <summary>
    /// Save commits the current choice to SavedDesktopApp; RestoreSaved discards unsaved edits.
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

      // The small display is disposed only on an explicit Dispose, not from a finalizer, and only
      // once because of the Disposed check.
      if (disposing) _smallDisplay.Dispose();

      Disposed = true;
    }
  }
}
