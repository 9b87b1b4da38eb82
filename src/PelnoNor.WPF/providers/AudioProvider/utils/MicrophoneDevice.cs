using NAudio.CoreAudioApi;

namespace PelnoNor.WPF.providers.AudioProvider.utils
{

    /// <summary>
    /// Wraps one capture endpoint and remembers its mute state at creation so it can be restored
    /// later.
    /// </summary>
    public class MicrophoneDevice
    {
        private readonly bool _initiallyMuted;
        private MMDevice AudioDevice { get; }

        public string? Id { get; set; }

        /// <summary>
        /// Return, whether the device is currently muted or not.
        /// </summary>
        public bool Muted { get; private set; }
        public string? Name { get; set; }

        public MicrophoneDevice(MMDevice device)
        {
            AudioDevice = device;
            _initiallyMuted = device.AudioEndpointVolume.Mute;
            Id = device.ID;
            Muted = _initiallyMuted;
            Name = device.FriendlyName;
            // Keeps Muted in step with changes made outside this program, because SetMuted does
            // not update Muted directly.
            device.AudioEndpointVolume.OnVolumeNotification += OnDeviceVolumeNotification;
        }

        private void OnDeviceVolumeNotification(AudioVolumeNotificationData data)
        {
            Muted = data.Muted;
        }

        /// <summary>
        /// Set the mute state of the device
        /// </summary>
        /// <param name="muted"></param>
        public void SetMuted(bool muted)
        {
            // Failures, such as an endpoint that has just gone away, are swallowed so a button
            // press never throws.
            try
            {
                AudioDevice.AudioEndpointVolume.Mute = muted;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Revert the mute state of the device to the initial one.
        /// This is useful if the application exits, to leave the microphone
        /// in the same state that it was.
        /// </summary>
        public void RevertInitial()
        {
            try
            {
                // Revert microphone settings to inital state.
                AudioDevice.AudioEndpointVolume.Mute = _initiallyMuted;
            }
            catch { /* ignore if the revert fails, due to changes. */ }
        }

        /// <summary>
        /// Drops the volume notification and releases the endpoint once the device has left the
        /// list.
        /// </summary>
        public void Release()
        {
            AudioDevice.AudioEndpointVolume.OnVolumeNotification -= OnDeviceVolumeNotification;
            try
            {
                AudioDevice.Dispose();
            }
            catch { /* ignore if the endpoint is already gone. */ }
        }
    }

}
