using System;
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.SpotifyProvider.actions {
  /// <summary>
  /// Builds PreviousTrackAction instances; UniqueString must stay stable for stored actions to
  /// reload.
  /// </summary>
  public class PreviousTrackActionFactory : ActionFactory {
    private readonly SpotifyProvider _provider;

    public override String UniqueString => "CLLVB76JS00067S05NE11HJ8A";

    public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:PreviousTrackActionName"));

    public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:PreviousTrackActionDescription"));

    public PreviousTrackActionFactory([NotNull] SpotifyProvider provider)
      => _provider = provider;

    public override IAction CreateNew()
      => new PreviousTrackAction(this, _provider);

    /// <summary>
    /// Null settings return null, since the desktop/web choice must come from stored settings.
    /// </summary>
    public override IAction CreateFromSettings([CanBeNull] String settings) {
      if (settings == null) return null;

      var action = new PreviousTrackAction(this, _provider);
      // A deserialization failure also returns null instead of a default action.
      if (!action.LoadSettings(settings)) return null;
      return action;
    }
  }
}
