/*
 * Pairs the availability and activity strings sent to Graph with a localized display name. Callers
 * cannot change these values after construction.
 */
using PelnoNor.Localization;

namespace PelnoNor.WPF.providers.TeamsProvider.utils
{
    public class Presence
    {
        public Presence(string availability, string activity, LocalizableString name)
        {
            Availability = availability;
            Activity = activity;
            Name = name;
        }

        public string Availability { get; private set; }

        public string Activity { get; private set; }

        public LocalizableString Name { get; private set; }      
    }
}
