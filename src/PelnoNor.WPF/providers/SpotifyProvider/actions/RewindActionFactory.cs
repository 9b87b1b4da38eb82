using System;
using PelnoNor.Localization;
using PelnoNor.Providers.Actions;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.SpotifyProvider.actions {
  /// <summary>
  /// Builds RewindAction instances; UniqueString identifies the type in stored configurations.
  /// </summary>
  public class RewindActionFactory : ActionFactory {
    private readonly SpotifyProvider _provider;

    public override String UniqueString => "CLLVB78K400077S052ZI6LV5W";

    public override LocalizableString Name { get; } = new LocalizableString(new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:RewindActionName"));

    public override LocalizableString Description { get; } = new LocalizableString(new LocExtension("NorviNix:providers.SpotifyProvider.localization.SpotifyProviderLoc:RewindActionDescription"));

    public RewindActionFactory([NotNull] SpotifyProvider provider)
      => _provider = provider;

    public override IAction CreateNew()
      => new RewindAction(this, _provider);

    /// <summary>
    /// Accepts null settings, since RewindAction.LoadSettings always returns true.
    /// </summary>
    public override IAction CreateFromSettings([CanBeNull] String settings) {
      var action = new RewindAction(this, _provider);
      if (!action.LoadSettings(settings)) return null;
      return action;
    }
  }
}
