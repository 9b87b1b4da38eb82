using System;
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.SpotifyProvider.actions {
  /// <summary>
  /// Builds NextTrackAction instances; UniqueString identifies this action type in stored
  /// configurations.
  /// </summary>
  public class NextTrackActionFactory : ActionFactory {
    private readonly SpotifyProvider _provider;

    public override String UniqueString => "CLLVB740U00057S05OMGTDFDY";

    public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:NextTrackActionName"));

    public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:NextTrackActionDescription"));

    public NextTrackActionFactory([NotNull] SpotifyProvider provider)
      => _provider = provider;

    public override IAction CreateNew()
      => new NextTrackAction(this, _provider);

    /// <summary>
    /// Unlike the seek factories, null settings yield no action, because this action needs its
    /// stored DesktopApp choice.
    /// </summary>
    public override IAction CreateFromSettings([CanBeNull] String settings) {
      if (settings == null) return null;

      var action = new NextTrackAction(this, _provider);
      // Settings that fail to deserialize also yield null rather than an action with default
      // values.
      if (!action.LoadSettings(settings)) return null;
      return action;
    }
  }
}
