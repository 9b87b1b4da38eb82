/*
 * Shows a one-line label saying whether the next-track action uses the desktop app or the web
 * shortcut. The label is built from the settings object's SavedDesktopApp flag and is refreshed
 * whenever that flag changes, until the control is disposed.
 */
using System.ComponentModel;
using PelnoNor.WPF.controls;
using PelnoNor.WPF.providers.SpotifyProvider.ui.settings;

namespace PelnoNor.WPF.providers.SpotifyProvider.ui.smallDisplays;

public partial class NextTrackActionSmallDisplay : DisposableUserControl, INotifyPropertyChanged
{
    #region PropertyChanged handler

    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    private readonly NextTrackActionSettings _settings;

    public string Text { get; private set; } = "";

    public NextTrackActionSmallDisplay(NextTrackActionSettings settings)
    {
        _settings = settings;
        _settings.PropertyChanged += OnSettingsPropertyChanged;
        // Text is set before InitializeComponent so the XAML bindings pick up the real label, such
        // as "Using Web shortcut", rather than the empty default.
        UpdateText();
        InitializeComponent();
    }



    private void OnSettingsPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Changes to any other setting are ignored, since only SavedDesktopApp affects the label.
        if(e.PropertyName != nameof(NextTrackActionSettings.SavedDesktopApp)) return;
        UpdateText();
    }

    private void UpdateText()
    {
        var value = _settings.SavedDesktopApp ? "Desktop app" : "Web";
        Text = $"Using {value} shortcut";
        OnPropertyChanged(nameof(Text));
    }

    protected override void Dispose(bool disposing)
    {
        if (Disposed) return;
        if (disposing)
        {
            // Detaches from the settings object, whose event would otherwise keep this control
            // referenced.
            _settings.PropertyChanged -= OnSettingsPropertyChanged;
        }

        Disposed = true;
    }
}
