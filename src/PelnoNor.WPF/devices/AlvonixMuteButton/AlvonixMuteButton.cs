using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using HidSharp;
using log4net;
using PelnoNor.Devices;
using PelnoNor.Devices.UI;
using PelnoNor.Providers;
using PelnoNor.WPF.devices.AlvonixMuteButton.commands;
using PelnoNor.WPF.devices.AlvonixMuteButton.interaction.triggers;
using PelnoNor.WPF.devices.AlvonixMuteButton.ui.icons;
using PelnoNor.WPF.devices.AlvonixMuteButton.ui.settings;
using PelnoNor.WPF.devices.utils;
using PelnoNor.WPF.utils;
using Device = PelnoNor.Devices.Device;

namespace PelnoNor.WPF.devices.AlvonixMuteButton
{
    /// <summary>
    /// The mute button: one button with a colour LED, lit in the pressed colour while pressed and
    /// in the released colour otherwise. When it connects, and whenever it reports that it has
    /// (re)initialised, it is asked for its serial number and lit in the released colour. Its
    /// unique string is the HID serial number the base class reads, which DeviceManager matches
    /// before Connect.
    /// </summary>
    public class AlvonixMuteButton : Device
    {
        private static readonly ILog Log = LogManager.GetLogger("AlvonixMuteButton");

        private const string SetColorCommandName = "SetColorCommand";
        private const string RequestSerialCommandName = "RequestSerialCommand";

        /// <summary>
        /// The SetColorCommand target that lights every LED.
        /// </summary>
        private const byte AllLeds = 255;

        private readonly AlvonixMuteButtonSettings _settings = new AlvonixMuteButtonSettings();
        private readonly TapRecognizer _tapRecognizer;
        private readonly DeviceIcon _icon = new AlvonixMuteButtonIcon();

        public override DeviceIcon Icon => _icon;

        public override UserControl Settings => _settings;

        public AlvonixMuteButton(AlvonixMuteButtonFactory factory, HidDevice hidDevice) : base(factory, hidDevice)
        {
            _tapRecognizer = new TapRecognizer(_settings.SavedSingleTapTerm, _settings.SavedDoubleTapTerm);
            _tapRecognizer.Recognized += OnGestureRecognized;

            ReceivableCommandFactories.Add(new ReceiveInitializeCommandFactory(OnDeviceInitialized));
            ReceivableCommandFactories.Add(new ReceiveSerialCommandFactory(OnSerialReceived));
            ReceivableCommandFactories.Add(new TouchCommandFactory(OnTouch));

            SendableCommandFactories[SetColorCommandName] = new SetColorCommandFactory(this);
            SendableCommandFactories[RequestSerialCommandName] = new RequestSerialCommandFactory(this);
        }

        /// <summary>
        /// The settings were loaded before Connect, so the released colour is the saved one.
        /// </summary>
        protected override void Initialize()
        {
            _ = InitializeDeviceAsync();
        }

        private async Task InitializeDeviceAsync()
        {
            await SendCommand(RequestSerialCommandName, new RequestSerialCommandArgs());
            await SetColor(_settings.SavedReleasedColor);
        }

        /// <summary>
        /// The device restarted on its own: ask again and light it again. This runs on the read
        /// thread, so it does not wait for the reply.
        /// </summary>
        private void OnDeviceInitialized()
        {
            Log.Info($"Mute button {UniqueString} initialised.");
            _ = InitializeDeviceAsync();
        }

        private void OnSerialReceived(ReceiveSerialCommandArgs args)
        {
            _settings.SerialNumber = args.Id.ToString();
        }

        private void OnTouch(TouchCommandArgs args)
        {
            _tapRecognizer.Process(args.ButtonState);
        }

        private void OnGestureRecognized(TapGesture gesture)
        {
            if (gesture == TapGesture.Press)
            {
                _ = SetColor(_settings.SavedPressedColor);
            }
            else if (gesture == TapGesture.Release)
            {
                _ = SetColor(_settings.SavedReleasedColor);
            }

            var provider = InteractionManager.Providers[0];
            var triggerType = gesture switch
            {
                TapGesture.Press => typeof(AlvonixMuteButtonPressTrigger),
                TapGesture.Release => typeof(AlvonixMuteButtonReleaseTrigger),
                TapGesture.Click => typeof(AlvonixMuteButtonClickTrigger),
                TapGesture.DoubleClick => typeof(AlvonixMuteButtonDoubleClickTrigger),
                _ => typeof(AlvonixMuteButtonHoldTrigger),
            };
            var trigger = provider.Triggers.First(t => t.GetType() == triggerType);
            // Recognised on the read or a timer thread; the trigger lists belong to the UI thread.
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                TriggerManager.Instance.ExecuteActionList(new TriggerPath(UniqueString, provider.UniqueString, trigger.UniqueString), this)));
        }

        /// <summary>
        /// Lights every LED in a "#RRGGBB" colour; SetColorCommandArgs scales it by the brightness.
        /// </summary>
        private Task SetColor(string hex)
        {
            var color = (Color)ColorConverter.ConvertFromString(hex);
            return SendCommand(SetColorCommandName, new SetColorCommandArgs(color, AllLeds));
        }

        public override string GetSettings()
        {
            return _settings.SerializeSettings();
        }

        /// <summary>
        /// Also lights the loaded released colour, as the settings may come after Connect.
        /// </summary>
        public override bool LoadSettings(string settings)
        {
            if (!_settings.DeserializeSettings(settings))
            {
                return false;
            }

            ApplySavedSettings();
            return true;
        }

        public override void SaveSettings()
        {
            _settings.Save();
            ApplySavedSettings();
        }

        private void ApplySavedSettings()
        {
            _tapRecognizer.SingleTapTerm = _settings.SavedSingleTapTerm;
            _tapRecognizer.DoubleTapTerm = _settings.SavedDoubleTapTerm;
            _ = SetColor(_settings.SavedReleasedColor);
        }

        public override void RestoreSaved()
        {
            _settings.Restore();
        }

        public override void RestoreDefaults()
        {
            _settings.RestoreDefaults();
        }

        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                _tapRecognizer.Dispose();
                _icon.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
