using PelnoNor.Localization;

namespace PelnoNor.Devices.Interaction
{
    /// <summary>
    /// One way an interaction provider can fire, such as a click or a hold.
    /// </summary>
    public interface ITrigger
    {
        string UniqueString { get; }

        LocalizableString Name { get; }
    }
}
