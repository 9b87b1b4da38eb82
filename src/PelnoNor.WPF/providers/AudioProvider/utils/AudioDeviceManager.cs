/*
 * Keeps a live list of active microphone endpoints and applies mute changes to them for the audio
 * actions. A single lazily built instance registers for endpoint notifications, fills the list
 * once, then adds or removes entries as devices change state. Additions and removals in the list
 * run through the dispatcher of the thread that first built the instance. Actions find devices by
 * endpoint id, so an id that is not listed has no effect.
 */
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;

namespace PelnoNor.WPF.providers.AudioProvider.utils
{

    public class AudioDeviceManager : IMMNotificationClient
    {
        private static readonly Lazy<AudioDeviceManager> LazyInstance = new Lazy<AudioDeviceManager>(() => new AudioDeviceManager());
        public static AudioDeviceManager Instance => LazyInstance.Value;


        public ObservableCollection<MicrophoneDevice> Devices { get; } = new ObservableCollection<MicrophoneDevice>();


        /// <summary>
        /// Captured from the thread that first reads Instance. Invoke calls from other threads wait
        /// until that thread's dispatcher runs them.
        /// </summary>
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        private readonly MMDeviceEnumerator _deviceEnumerator = new MMDeviceEnumerator();

        private AudioDeviceManager()
        {
            // Notifications are registered before the initial fill, then only currently active
            // capture endpoints are added.
            _deviceEnumerator.RegisterEndpointNotificationCallback(this);
            InitializeDevices();
        }

        private void InitializeDevices()
        {
            foreach (var device in _deviceEnumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active).ToList())
            {
                PrepareDevice(device);
            }
        }

        private void PrepareDevice(MMDevice device)
        {
            var micDevice = new MicrophoneDevice(device);
            // The wrapper is built on the calling thread; only the collection change is marshalled
            // to the dispatcher.
            _dispatcher.Invoke(() =>
            {
                Devices.Add(micDevice);
            });
        }

        /// <summary>
        /// Order matters: the mute state is restored to its initial value, the device leaves the
        /// list, and only then is it released, so no listed entry points at a disposed endpoint.
        /// </summary>
        private void RemoveDevice(MicrophoneDevice device)
        {
            device.RevertInitial();
            _dispatcher.Invoke(() =>
            {
                Devices.Remove(device);
            });
            device.Release();
        }

        /// <summary>
        /// A null or unknown id matches no device and nothing happens.
        /// </summary>
        public void SetMutedById(bool muted, string? id)
        {
            var device = Devices.FirstOrDefault(d => d.Id == id);
            device?.SetMuted(muted);
        }

        public void ToggleMutedById(string? id)
        {
            var device = Devices.FirstOrDefault(d => d.Id == id);
            // Flips from the cached Muted value, which the device's volume notifications keep
            // current.
            device?.SetMuted(!device.Muted);
        }

        public void SetMutedAll(bool muted)
        {
            foreach (var device in Devices)
            {
                device.SetMuted(muted);
            }
        }

        /// <summary>
        /// This is a majority vote: each muted device adds one and each unmuted device subtracts
        /// one. For example, two unmuted and one muted gives -1, so all are muted. A tie or an
        /// empty list gives 0, so all are unmuted.
        /// </summary>
        public void ToggleMutedAll()
        {
            int mutedValue = 0;
            foreach (var device in Devices)
            {
                if (device.Muted)
                {
                    mutedValue++;
                }
                else
                {
                    mutedValue--;
                }
            }

            if (mutedValue < 0)
            {
                SetMutedAll(true);
            } else
                SetMutedAll(false);
        }

        public MicrophoneDevice? GetDeviceById(string? id)
        {
            return Devices.FirstOrDefault(d => d.Id == id);
        }

        /// <summary>
        /// Endpoints that are not capture devices are ignored. The lookup runs on the dispatcher so
        /// it does not race with Add and Remove.
        /// </summary>
        public void OnDeviceStateChanged(string deviceId, DeviceState newState)
        {
            var device = _deviceEnumerator.GetDevice(deviceId);
            if (device.DataFlow != DataFlow.Capture)
            {
                return;
            }

            // Read on the dispatcher thread, where the list changes, so it is not walked mid-change.
            var existingDevice = _dispatcher.Invoke(() => Devices.FirstOrDefault(d => d.Id == deviceId));


            // Becoming active adds an unlisted device. Any other state removes a listed one,
            // reverting its mute state first.
            if (newState == DeviceState.Active)
            {
                if (existingDevice == null)
                {
                    PrepareDevice(device);
                }
            }
            else
            {
                if (existingDevice != null)
                {
                    RemoveDevice(existingDevice);
                }
            }
        }

        /// <summary>
        /// These callbacks do nothing; the list changes only in OnDeviceStateChanged.
        /// </summary>
        public void OnDeviceAdded(string pwstrDeviceId)
        {

        }

        public void OnDeviceRemoved(string deviceId)
        {

        }

        public void OnDefaultDeviceChanged(DataFlow flow, Role role, string defaultDeviceId)
        {

        }

        public void OnPropertyValueChanged(string pwstrDeviceId, PropertyKey key)
        {

        }
    }

}
