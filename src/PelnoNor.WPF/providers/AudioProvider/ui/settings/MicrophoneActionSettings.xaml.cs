/*
 * Edits and stores a microphone action's options: whether it affects every device or one chosen
 * device. It keeps the editing values that the UI toggles and selects, plus Saved copies that
 * change only through Save or a successful DeserializeSettings. Restore copies the Saved values
 * back over the editing ones. SerializeSettings writes only the Saved values as XML, so edits that
 * were never saved are never written.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using PelnoNor.WPF.providers.AudioProvider.utils;

namespace PelnoNor.WPF.providers.AudioProvider.ui.settings;

/// <summary>
///     Interaction logic for MicrophoneActionSettings.xaml
/// </summary>
public partial class MicrophoneActionSettings : UserControl, INotifyPropertyChanged
{
    public AudioDeviceManager DeviceManager { get; } = AudioDeviceManager.Instance;

    public string SavedSelectedDeviceId { get; private set; } = "";

    public string SelectedDeviceId { get; set; } = "";
    public int SelectedDeviceIndex { get; set; }

    public bool SavedAffectAll { get; private set; } = true;
    public bool AffectAll { get; set; } = true;

    public MicrophoneActionSettings()
    {
        // SavedSelectedDeviceId is still empty at this point, so this gives -1 until Restore runs
        // after the settings are loaded.
        SelectedDeviceIndex = GetIndexFromDeviceId(SavedSelectedDeviceId);
        InitializeComponent();
    }

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public string SerializeSettings()
    {
        // When AffectAll is saved as true, the device id is written as empty, so a later load
        // restores index -1 rather than a stale device.
        var data = new SerializableMuteActionSettings
        {
            AffectAll = SavedAffectAll,
            SelectedDeviceId = SavedAffectAll ? "" : SavedSelectedDeviceId
        };
        var serializer = new XmlSerializer(data.GetType());
        using var stringWriter = new Utf8StringWriter();
        using var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { Indent = false, Encoding = Encoding.UTF8 });
        serializer.Serialize(writer, data);
        return stringWriter.ToString();
    }

    public bool DeserializeSettings(string settings)
    {
        // Solution found on https://stackoverflow.com/a/60872631/19032758
        var ser = new XmlSerializer(typeof(SerializableMuteActionSettings));
        using var stringReader = new StringReader(settings);
        using var reader = XmlReader.Create(stringReader);
        SerializableMuteActionSettings data;

        try
        {
            // Reading to the end first makes malformed XML throw inside the try and return false;
            // that reader is then spent, so a second one is built below.
            while (reader.Read())
            {
            }

            using var stringReader2 = new StringReader(settings);
            using var reader2 = XmlReader.Create(stringReader2);

            // Rejects well-formed XML whose root element does not match the expected type, without
            // throwing.
            if (!ser.CanDeserialize(reader2))
            {
                return false;
            }

            data = (SerializableMuteActionSettings)ser.Deserialize(reader2);
        }
        catch (Exception)
        {
            return false;
        }

        // Only the Saved values come from the data; Restore then copies them into the editing
        // values and recomputes the index.
        SavedAffectAll = data.AffectAll;
        OnPropertyChanged(nameof(SavedAffectAll));
        SavedSelectedDeviceId = data.SelectedDeviceId;
        OnPropertyChanged(nameof(SavedSelectedDeviceId));
        Restore();
        return true;
    }

    public void Save()
    {
        SavedAffectAll = AffectAll;
        SavedSelectedDeviceId = SelectedDeviceId;
        OnPropertyChanged(nameof(SavedAffectAll));
        OnPropertyChanged(nameof(SavedSelectedDeviceId));
    }

    public void Restore()
    {
        AffectAll = SavedAffectAll;
        SelectedDeviceId = SavedSelectedDeviceId;
        SelectedDeviceIndex = GetIndexFromDeviceId(SavedSelectedDeviceId);
        OnPropertyChanged(nameof(AffectAll));
        OnPropertyChanged(nameof(SelectedDeviceId));
        OnPropertyChanged(nameof(SelectedDeviceIndex));
    }

    // Get index of an entry with specific deviceId, or -1 if not found.
    private int GetIndexFromDeviceId(string deviceId)
    {
        // Empty is the id stored when AffectAll is saved, so it maps to -1 without a search;
        // otherwise the first device with a matching Id wins.
        if (deviceId == "")
        {
            return -1;
        }

        for (var i = 0; i < DeviceManager.Devices.Count; i++)
        {
            if (DeviceManager.Devices[i].Id == deviceId)
            {
                return i;
            }
        }

        return -1;
    }

    private void OnSelectionChange(object sender, SelectionChangedEventArgs e)
    {
        // Clearing the selection produces no added items; that case and items that are not a
        // MicrophoneDevice leave SelectedDeviceId unchanged. SelectedDeviceIndex is left as is
        // here.
        if (e.AddedItems.Count == 0)
        {
            return;
        }

        if (e.AddedItems[0] is not MicrophoneDevice device)
        {
            return;
        }

        SelectedDeviceId = device.Id;
        OnPropertyChanged(nameof(SelectedDeviceId));
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void ToggleAffectAll(object sender, MouseButtonEventArgs e)
    {
        // Flips only the editing value, which reaches SavedAffectAll and serialization only after
        // Save.
        AffectAll = !AffectAll;
        OnPropertyChanged(nameof(AffectAll));
    }
}
