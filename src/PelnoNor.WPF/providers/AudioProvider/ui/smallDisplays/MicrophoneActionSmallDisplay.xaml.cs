/*
 * Shows which microphone a MicrophoneActionSettings instance targets, as a localizable DeviceName.
 * It follows the editing values rather than the Saved ones. It listens to their PropertyChanged
 * and recomputes only for SelectedDeviceId or AffectAll. Dispose detaches that handler.
 */
using System.ComponentModel;
using System.Windows;
using PelnoNor.Localization;
using PelnoNor.WPF.controls;
using PelnoNor.WPF.providers.AudioProvider.ui.settings;
using PelnoNor.WPF.providers.AudioProvider.utils;
using WPFLocalizeExtension.Extensions;

namespace PelnoNor.WPF.providers.AudioProvider.ui.smallDisplays;

public partial class MicrophoneActionSmallDisplay : DisposableUserControl, INotifyPropertyChanged
{
    public LocalizableString DeviceName { get; private set; } = new LocalizableString("");

    private readonly AudioDeviceManager _audioDeviceManager = AudioDeviceManager.Instance;
    private readonly MicrophoneActionSettings _settings;

    public MicrophoneActionSmallDisplay(MicrophoneActionSettings settings)
    {
        _settings = settings;
        _settings.PropertyChanged += OnSettingsPropertyChanged;
        // Computed before InitializeComponent, so DeviceName already holds its first value when
        // the XAML is loaded.
        UpdateName();

        InitializeComponent();
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void OnSettingsPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(MicrophoneActionSettings.SelectedDeviceId) && e.PropertyName != nameof(MicrophoneActionSettings.AffectAll))
        {
            return;
        }
        UpdateName();
    }
    private void UpdateName()
    {
        // AffectAll takes priority: the localized all-devices text is used whatever
        // SelectedDeviceId holds.
        if (_settings.AffectAll)
        {
            DeviceName = new LocalizableString(new LocExtension("NorviNix:providers.AudioProvider.localization.AudioProviderLoc:SmallDisplay.AllDevices"));
            OnPropertyChanged(nameof(DeviceName));
            return;
        }

        var device = _audioDeviceManager.GetDeviceById(_settings.SelectedDeviceId);
        // When the manager returns no device for that id, the raw id is shown in place of a name.
        DeviceName = new LocalizableString(device == null ? _settings.SelectedDeviceId : device.Name);
        OnPropertyChanged(nameof(DeviceName));
    }

    protected override void Dispose(bool disposing)
    {
        if (Disposed)
        {
            return;
        }
        if (disposing)
        {
            // Unsubscribing stops the settings object from holding a reference to this control and
            // updating it after disposal.
            _settings.PropertyChanged -= OnSettingsPropertyChanged;
        }
        Disposed = true;
    }
}
