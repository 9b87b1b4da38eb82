using System;
using System.Linq;
using PelnoNor.WPF.devices.utils;

namespace PelnoNor.WPF.devices.NorviNix.interaction
{
    /// <summary>
    /// Turns the four sector states of each touch report (top-left, top-right, bottom-left,
    /// bottom-right, the order of the interaction providers) into gestures: a click, double click
    /// or hold of one sector, or two sectors pressed together. Pressing a pair cancels what the two
    /// sectors were doing alone. No WPF type is used, so it can be tested on its own.
    /// </summary>
    public class NorviNixTouchRecognizer : IDisposable
    {
        public const int SectorCount = 4;

        private readonly TapRecognizer[] _sectors = new TapRecognizer[SectorCount];
        private bool _pairRecognized;

        /// <summary>
        /// Raised with the sector index and its Click, DoubleClick or Hold.
        /// </summary>
        public event Action<int, TapGesture> SectorRecognized;

        /// <summary>
        /// Raised with the two sectors pressed together, the lower index first.
        /// </summary>
        public event Action<int, int> PairRecognized;

        public NorviNixTouchRecognizer(int singleTapTerm, int doubleTapTerm)
        {
            for (var i = 0; i < SectorCount; i++)
            {
                var sector = i;
                _sectors[i] = new TapRecognizer(singleTapTerm, doubleTapTerm);
                _sectors[i].Recognized += gesture =>
                {
                    // Press and release have no trigger of their own on this device.
                    if (gesture == TapGesture.Click || gesture == TapGesture.DoubleClick || gesture == TapGesture.Hold)
                    {
                        SectorRecognized?.Invoke(sector, gesture);
                    }
                };
            }
        }

        public void SetTerms(int singleTapTerm, int doubleTapTerm)
        {
            foreach (var sector in _sectors)
            {
                sector.SingleTapTerm = singleTapTerm;
                sector.DoubleTapTerm = doubleTapTerm;
            }
        }

        /// <summary>
        /// Takes the sector states of one touch report. Called from one thread (the device's read
        /// loop); the click and hold of a sector may follow later from a timer thread.
        /// </summary>
        public void Process(bool[] sectorStates)
        {
            for (var i = 0; i < SectorCount; i++)
            {
                _sectors[i].Process(sectorStates[i]);
            }

            var pressed = Enumerable.Range(0, SectorCount).Where(i => sectorStates[i]).ToList();
            // A pair fires once while it is held; lifting a finger lets the next pair fire.
            if (pressed.Count < 2)
            {
                _pairRecognized = false;
                return;
            }

            if (pressed.Count != 2 || _pairRecognized)
            {
                return;
            }

            _pairRecognized = true;
            _sectors[pressed[0]].Cancel();
            _sectors[pressed[1]].Cancel();
            PairRecognized?.Invoke(pressed[0], pressed[1]);
        }

        public void Dispose()
        {
            foreach (var sector in _sectors)
            {
                sector.Dispose();
            }
        }
    }
}
