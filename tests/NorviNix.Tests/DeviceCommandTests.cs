using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelnoNor.Devices.Commands;
using PelnoNor.Devices.Exceptions;
using PelnoNor.WPF.devices.NorviNix.commands;
using Xunit;
using Mute = PelnoNor.WPF.devices.AlvonixMuteButton.commands;

namespace NorviNix.Tests
{
    /// <summary>
    /// The reports the devices send, as their receivable command factories match and decode them,
    /// and the sendable factories' refusal of wrong arguments. The sendable factories' encoding is
    /// not tested: any IDevice to record the writes has WPF types in its signature, which cannot
    /// load here.
    /// </summary>
    public class DeviceCommandTests
    {
        private static byte[] Report(params byte[] start)
        {
            var report = new byte[9];
            start.CopyTo(report, 0);
            return report;
        }

        /// <summary>
        /// The NorviNix's factories as the device registers them, each recording what it decoded.
        /// </summary>
        private static Dictionary<string, IReceivableCommandFactory> NorviNixFactories(List<object> decoded)
        {
            return new Dictionary<string, IReceivableCommandFactory>
            {
                ["initialize"] = new ReceiveInitializeCommandFactory(() => decoded.Add("initialized")),
                ["serial"] = new ReceiveSerAndFwCommandFactory(decoded.Add),
                ["sectors"] = new ReceiveSectorSettingsCommandFactory(decoded.Add),
                ["touch"] = new ReceiveTouchCommandFactory(decoded.Add),
            };
        }

        private static Dictionary<string, IReceivableCommandFactory> MuteButtonFactories(List<object> decoded)
        {
            return new Dictionary<string, IReceivableCommandFactory>
            {
                ["initialize"] = new Mute.ReceiveInitializeCommandFactory(() => decoded.Add("initialized")),
                ["serial"] = new Mute.ReceiveSerialCommandFactory(decoded.Add),
                ["touch"] = new Mute.TouchCommandFactory(decoded.Add),
            };
        }

        /// <summary>
        /// Hands the report to every matching factory, as Device's read loop does, and returns
        /// the names of those that matched.
        /// </summary>
        private static List<string> Dispatch(Dictionary<string, IReceivableCommandFactory> factories, byte[] report)
        {
            var matched = factories.Where(f => f.Value.MatchesBytes(report)).Select(f => f.Key).ToList();
            foreach (var name in matched)
            {
                factories[name].ProcessBytes(report);
            }

            return matched;
        }

        [Fact]
        public void NorviNixReportsAreDecodedByTheirOwnFactory()
        {
            var decoded = new List<object>();
            var factories = NorviNixFactories(decoded);

            Assert.Equal(new[] { "initialize" }, Dispatch(factories, Report(0x00, 0x00, 0x01)));
            Assert.Equal("initialized", decoded.Last());

            Assert.Equal(new[] { "serial" }, Dispatch(factories, Report(0x00, 0x80, 0x07, 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC)));
            var serial = Assert.IsType<ReceiveSerAndFwCommandArgs>(decoded.Last());
            Assert.Equal(7, serial.FirmwareNumber);
            Assert.Equal(0x123456789ABCUL, serial.Id);

            // Per sector: buzzer type in the low two bits, vibration type above them.
            Assert.Equal(new[] { "sectors" }, Dispatch(factories, Report(0x00, 0x60, 0x0D, 0x02, 0x04, 0x00)));
            var sectors = Assert.IsType<ReceiveSectorSettingsCommandArgs>(decoded.Last());
            Assert.Equal(new[] { 1, 2, 0, 0 }, sectors.BuzzerTypes);
            Assert.Equal(new[] { 3, 0, 1, 0 }, sectors.VibrationTypes);

            Assert.Equal(new[] { "touch" }, Dispatch(factories, Report(0x00, 0x83, 0x05)));
            Assert.Equal(new[] { true, false, true, false }, Assert.IsType<ReceiveTouchCommandArgs>(decoded.Last()).ButtonStates);
        }

        /// <summary>
        /// Bit n of the state byte is sector n, in the interaction providers' order (top-left,
        /// top-right, bottom-left, bottom-right).
        /// </summary>
        [Theory]
        [InlineData(0x00, false, false, false, false)]
        [InlineData(0x01, true, false, false, false)]
        [InlineData(0x02, false, true, false, false)]
        [InlineData(0x04, false, false, true, false)]
        [InlineData(0x08, false, false, false, true)]
        [InlineData(0x0F, true, true, true, true)]
        public void NorviNixTouchStateBitsMapToSectors(byte state, bool topLeft, bool topRight, bool bottomLeft, bool bottomRight)
        {
            ReceiveTouchCommandArgs args = null;
            new ReceiveTouchCommandFactory(a => args = a).ProcessBytes(Report(0x00, 0x83, state));

            Assert.Equal(new[] { topLeft, topRight, bottomLeft, bottomRight }, args.ButtonStates);
        }

        [Fact]
        public void MuteButtonReportsAreDecodedByTheirOwnFactory()
        {
            var decoded = new List<object>();
            var factories = MuteButtonFactories(decoded);

            Assert.Equal(new[] { "initialize" }, Dispatch(factories, Report(0x00, 0x00, 0x01)));
            Assert.Equal("initialized", decoded.Last());

            Assert.Equal(new[] { "serial" }, Dispatch(factories, Report(0x00, 0x80, 0x1E, 0x00, 0x00, 0x00, 0x00, 0x01, 0x02)));
            Assert.Equal(258UL, Assert.IsType<Mute.ReceiveSerialCommandArgs>(decoded.Last()).Id);

            Assert.Equal(new[] { "touch" }, Dispatch(factories, Report(0x00, 0x83, 0x01)));
            Assert.True(Assert.IsType<Mute.TouchCommandArgs>(decoded.Last()).ButtonState);

            Assert.Equal(new[] { "touch" }, Dispatch(factories, Report(0x00, 0x83, 0x00)));
            Assert.False(Assert.IsType<Mute.TouchCommandArgs>(decoded.Last()).ButtonState);
        }

        /// <summary>
        /// Reports no factory of either device may take: wrong length, a report ID other than 0,
        /// an unknown command, a touch state above four bits, the mute button's serial reply
        /// without its 0x1E marker and its touch report with trailing bytes set.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0x00, 0x83, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 })]
        [InlineData(new byte[] { 0x00, 0x83, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 })]
        [InlineData(new byte[] { 0x01, 0x83, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 })]
        [InlineData(new byte[] { 0x00, 0x50, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 })]
        [InlineData(new byte[] { 0x00, 0x83, 0x10, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 })]
        public void UnknownReportsAreIgnored(byte[] report)
        {
            var decoded = new List<object>();

            Assert.Empty(Dispatch(NorviNixFactories(decoded), report));
            Assert.Empty(Dispatch(MuteButtonFactories(decoded), report));
        }

        [Theory]
        [InlineData(new byte[] { 0x00, 0x80, 0x07, 0x00, 0x00, 0x00, 0x00, 0x01, 0x02 })]
        [InlineData(new byte[] { 0x00, 0x83, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x01 })]
        public void MuteButtonIgnoresReportsOutsideItsFormat(byte[] report)
        {
            Assert.Empty(Dispatch(MuteButtonFactories(new List<object>()), report));
        }

        /// <summary>
        /// A factory handed arguments of another type throws before it writes anything (the device
        /// is null here, so a write would fail otherwise).
        /// </summary>
        [Fact]
        public async Task SendableCommandsRefuseWrongArguments()
        {
            await Assert.ThrowsAsync<CommandArgumentException>(() => new RequestSerAndFwCommandFactory(null).ProcessCommand(null));
            await Assert.ThrowsAsync<CommandArgumentException>(() => new SetSectorSettingsCommandFactory(null).ProcessCommand(new RequestSerAndFwCommandArgs()));
            await Assert.ThrowsAsync<CommandArgumentException>(() => new Mute.RequestSerialCommandFactory(null).ProcessCommand(new RequestSerAndFwCommandArgs()));
        }
    }
}
