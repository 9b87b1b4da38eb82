using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using HidSharp;
using log4net;
using PelnoNor.Devices;
using PelnoNor.Devices.Interaction;
using PelnoNor.Devices.UI;
using PelnoNor.Providers;
using PelnoNor.WPF.devices.NorviNix.commands;
using PelnoNor.WPF.devices.NorviNix.interaction;
using PelnoNor.WPF.devices.NorviNix.interaction.providers;
using PelnoNor.WPF.devices.NorviNix.interaction.triggers;
using PelnoNor.WPF.devices.NorviNix.ui.icons;
using PelnoNor.WPF.devices.NorviNix.ui.settings;
using PelnoNor.WPF.devices.utils;
using Device = PelnoNor.Devices.Device;

namespace PelnoNor.WPF.devices.NorviNix
{
    /// <summary>
    /// The NorviNix pad: four touch sectors, a buzzer and a vibration motor. When it connects, and
    /// whenever it reports that it has (re)initialised, it is asked for its serial number,
    /// firmware version and sector settings. Its unique string is the HID serial number the base
    /// class reads, which DeviceManager matches before Connect.
    /// </summary>
    public class NorviNix : Device
    {
        private static readonly ILog Log = LogManager.GetLogger("NorviNix");

        private const string SetColorCommandName = "SetColorCommand";
        private const string RequestSerAndFwCommandName = "RequestSerAndFwCommand";
        private const string RequestSectorSettingsCommandName = "RequestSectorSettingsCommand";
        private const string SetSectorSettingsCommandName = "SetSectorSettingsCommand";

        /// <summary>
        /// The sector pairs in the order of the combined provider's triggers.
        /// </summary>
        private static readonly (int, int)[] SectorPairs = { (0, 1), (0, 2), (0, 3), (1, 2), (1, 3), (2, 3) };

        private readonly NorviNixSettings _settings = new NorviNixSettings();
        private readonly NorviNixTouchRecognizer _touchRecognizer;
        private readonly DeviceIcon _icon = new NorviNixIcon();

        public override DeviceIcon Icon => _icon;

        public override UserControl Settings => _settings;

        public NorviNix(NorviNixFactory factory, HidDevice hidDevice) : base(factory, hidDevice)
        {
            _touchRecognizer = new NorviNixTouchRecognizer(_settings.SavedSingleTapTerm, _settings.SavedDoubleTapTerm);
            _touchRecognizer.SectorRecognized += OnSectorRecognized;
            _touchRecognizer.PairRecognized += OnPairRecognized;

            ReceivableCommandFactories.Add(new ReceiveInitializeCommandFactory(OnDeviceInitialized));
            ReceivableCommandFactories.Add(new ReceiveSerAndFwCommandFactory(OnSerAndFwReceived));
            ReceivableCommandFactories.Add(new ReceiveSectorSettingsCommandFactory(OnSectorSettingsReceived));
            ReceivableCommandFactories.Add(new ReceiveTouchCommandFactory(OnTouch));

            SendableCommandFactories[SetColorCommandName] = new SetColorCommandFactory(this);
            SendableCommandFactories[RequestSerAndFwCommandName] = new RequestSerAndFwCommandFactory(this);
            SendableCommandFactories[RequestSectorSettingsCommandName] = new RequestSectorSettingsCommandFactory(this);
            SendableCommandFactories[SetSectorSettingsCommandName] = new SetSectorSettingsCommandFactory(this);
        }

        /// <summary>
        /// The replies come on the read thread and fill the settings view.
        /// </summary>
        protected override void Initialize()
        {
            _ = RequestDeviceStateAsync();
        }

        private async Task RequestDeviceStateAsync()
        {
            await SendCommand(RequestSerAndFwCommandName, new RequestSerAndFwCommandArgs());
            await SendCommand(RequestSectorSettingsCommandName, null);
        }

        /// <summary>
        /// The device restarted on its own: ask for its state again. This runs on the read
        /// thread, so it does not wait for the replies.
        /// </summary>
        private void OnDeviceInitialized()
        {
            Log.Info($"NorviNix {UniqueString} initialised.");
            _ = RequestDeviceStateAsync();
        }

        private void OnSerAndFwReceived(ReceiveSerAndFwCommandArgs args)
        {
            _settings.SerialNumber = args.Id.ToString();
            _settings.FirmwareVersion = args.FirmwareNumber.ToString();
        }

        private void OnSectorSettingsReceived(ReceiveSectorSettingsCommandArgs args)
        {
            _settings.SetSectorSettings(args.BuzzerTypes, args.VibrationTypes);
        }

        private void OnTouch(ReceiveTouchCommandArgs args)
        {
            _touchRecognizer.Process(args.ButtonStates);
        }

        private void OnSectorRecognized(int sector, TapGesture gesture)
        {
            var provider = InteractionManager.Providers[sector];
            ITrigger trigger = gesture switch
            {
                TapGesture.Click => provider.Triggers.OfType<NorviNixClickTrigger>().First(),
                TapGesture.DoubleClick => provider.Triggers.OfType<NorviNixDoubleClickTrigger>().First(),
                _ => provider.Triggers.OfType<NorviNixHoldTrigger>().First(),
            };
            ExecuteTrigger(provider, trigger);
        }

        private void OnPairRecognized(int first, int second)
        {
            var provider = InteractionManager.Providers.OfType<NorviNixCombineInteractionProvider>().First();
            ExecuteTrigger(provider, provider.Triggers[Array.IndexOf(SectorPairs, (first, second))]);
        }

        private void ExecuteTrigger(IInteractionProvider provider, ITrigger trigger)
        {
            // Recognised on the read or a timer thread; the trigger lists belong to the UI thread.
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                TriggerManager.Instance.ExecuteActionList(new TriggerPath(UniqueString, provider.UniqueString, trigger.UniqueString), this)));
        }

        public override string GetSettings()
        {
            return _settings.SerializeSettings();
        }

        public override bool LoadSettings(string settings)
        {
            if (!_settings.DeserializeSettings(settings))
            {
                return false;
            }

            _touchRecognizer.SetTerms(_settings.SavedSingleTapTerm, _settings.SavedDoubleTapTerm);
            return true;
        }

        /// <summary>
        /// Saves the edits, gives the recognizer the new terms and sends the sector settings: per
        /// sector the buzzer type in the low two bits, the vibration type above them.
        /// </summary>
        public override void SaveSettings()
        {
            _settings.Save();
            _touchRecognizer.SetTerms(_settings.SavedSingleTapTerm, _settings.SavedDoubleTapTerm);

            var sectorSettings = _settings.Sectors
                .Select(s => (byte)((s.SavedBuzzerType & 0x03) | (s.SavedVibrationType << 2)))
                .ToArray();
            _ = SendCommand(SetSectorSettingsCommandName, new SetSectorSettingsCommandArgs(sectorSettings));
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
                _touchRecognizer.Dispose();
                _icon.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
