using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using PelnoNor.WPF.devices.NorviNix.interaction;
using PelnoNor.WPF.devices.utils;
using Xunit;

namespace NorviNix.Tests
{
    /// <summary>
    /// Button states to gestures: the mute button's TapRecognizer and the NorviNix's four-sector
    /// recognizer, which the devices turn into trigger paths.
    /// </summary>
    public class TouchRecognitionTests
    {
        private const int Term = 150;

        /// <summary>
        /// Waits until the list holds count items, then a little longer for any that should not
        /// come; returns a copy.
        /// </summary>
        private static List<T> Settle<T>(List<T> list, int count)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 5000)
            {
                lock (list)
                {
                    if (list.Count >= count)
                    {
                        break;
                    }
                }

                Thread.Sleep(10);
            }

            Thread.Sleep(3 * Term);
            lock (list)
            {
                return list.ToList();
            }
        }

        /// <summary>
        /// The script is a list of steps: 1 press, 0 release, h wait for the hold.
        /// </summary>
        [Theory]
        [InlineData("1 0", "Press Release Click")]
        [InlineData("1 0 1 0", "Press Release Press Release DoubleClick")]
        [InlineData("1 h 0", "Press Hold Release")]
        [InlineData("1 1 0 0", "Press Release Click")]
        public void MuteButtonStatesBecomeGestures(string script, string expected)
        {
            var gestures = new List<TapGesture>();
            using var recognizer = new TapRecognizer(Term, Term);
            recognizer.Recognized += g =>
            {
                lock (gestures)
                {
                    gestures.Add(g);
                }
            };

            foreach (var step in script.Split(' '))
            {
                if (step == "h")
                {
                    Settle(gestures, gestures.Count + 1);
                }
                else
                {
                    recognizer.Process(step == "1");
                }
            }

            var expectedGestures = expected.Split(' ').Select(s => (TapGesture)System.Enum.Parse(typeof(TapGesture), s)).ToList();
            Assert.Equal(expectedGestures, Settle(gestures, expectedGestures.Count));
        }

        /// <summary>
        /// A tap of one sector is that sector's click, with the terms the device's settings gave
        /// through SetTerms (the terms it was built with are too long to click in time).
        /// </summary>
        [Fact]
        public void SectorTapIsThatSectorsClick()
        {
            var recognized = new List<(int, TapGesture)>();
            using var recognizer = new NorviNixTouchRecognizer(60000, 60000);
            recognizer.SectorRecognized += (sector, gesture) =>
            {
                lock (recognized)
                {
                    recognized.Add((sector, gesture));
                }
            };
            recognizer.SetTerms(Term, Term);

            recognizer.Process(new[] { false, false, true, false });
            recognizer.Process(new[] { false, false, false, false });

            Assert.Equal(new[] { (2, TapGesture.Click) }, Settle(recognized, 1));
        }

        /// <summary>
        /// Two sectors together fire the pair once while held (lower index first), whether pressed
        /// at once or one after the other, and the two sectors then give no click or hold of
        /// their own.
        /// </summary>
        [Theory]
        [InlineData("0000 1001 1001 0001 0000", 0, 3)]
        [InlineData("0000 0100 1100 1000 0000", 0, 1)]
        [InlineData("0000 0011 0000 0011 0000", 2, 3, 2)]
        public void TwoSectorsTogetherFireThePairOnce(string reports, int first, int second, int times = 1)
        {
            var recognized = new List<string>();
            using var recognizer = new NorviNixTouchRecognizer(Term, Term);
            recognizer.SectorRecognized += (sector, gesture) =>
            {
                lock (recognized)
                {
                    recognized.Add($"{sector} {gesture}");
                }
            };
            recognizer.PairRecognized += (a, b) =>
            {
                lock (recognized)
                {
                    recognized.Add($"{a}+{b}");
                }
            };

            foreach (var report in reports.Split(' '))
            {
                recognizer.Process(report.Select(c => c == '1').ToArray());
            }

            Assert.Equal(Enumerable.Repeat($"{first}+{second}", times), Settle(recognized, times));
        }
    }
}
