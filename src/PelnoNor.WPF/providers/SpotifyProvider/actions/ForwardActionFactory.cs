using System;
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.SpotifyProvider.actions {
  /// <summary>
  /// Builds ForwardAction instances; UniqueString identifies this action type, so changing it would
  /// orphan stored actions.
  /// </summary>
  public class ForwardActionFactory : ActionFactory {
    private readonly SpotifyProvider _provider;

    public override String UniqueString => "CLLVB720P00047S05SQ9I3G3U";

    public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:ForwardActionName"));

    public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:ForwardActionDescription"));

    public ForwardActionFactory([NotNull] SpotifyProvider provider)
      => _provider = provider;

    public override IAction CreateNew()
      => new ForwardAction(this, _provider);

    /// <summary>
    /// Null settings are accepted here because ForwardAction.LoadSettings always returns true.
    /// </summary>
    public override IAction CreateFromSettings([CanBeNull] String settings) {
      var action = new ForwardAction(this, _provider);
      if (!action.LoadSettings(settings)) return null;
      return action;
    }
  }
}
