using System;
using System.Threading;

namespace PelnoNor.WPF.devices.utils
{
    /// <summary>
    /// What one button did, as TapRecognizer raises it.
    /// </summary>
    public enum TapGesture
    {
        Press,
        Release,
        Click,
        DoubleClick,
        Hold
    }

    /// <summary>
    /// Turns the pressed and released states of one button into gestures. A press released within
    /// the single tap term is a tap; a tap with no second press within the double tap term is a
    /// click, a second tap within it makes a double click; a press kept longer than the single tap
    /// term is a hold. Press and Release are raised at once by Process; Click and Hold come later
    /// from a timer thread. No WPF type is used, so it can be tested on its own.
    /// </summary>
    public class TapRecognizer : IDisposable
    {
        private enum State
        {
            Idle,
            FirstPress,
            WaitingForSecondTap,
            SecondPress,
            Held,
            Cancelled
        }

        private readonly object _lock = new object();
        private State _state = State.Idle;
        private bool _pressed;
        private Timer _timer;
        private int _timerGeneration;

        /// <summary>
        /// Milliseconds a press may last and still be a tap.
        /// </summary>
        public int SingleTapTerm { get; set; }

        /// <summary>
        /// Milliseconds after a tap within which a second press makes a double click.
        /// </summary>
        public int DoubleTapTerm { get; set; }

        /// <summary>
        /// Raised inside the recognizer's lock, so handlers must not call back into it.
        /// </summary>
        public event Action<TapGesture> Recognized;

        public TapRecognizer(int singleTapTerm, int doubleTapTerm)
        {
            SingleTapTerm = singleTapTerm;
            DoubleTapTerm = doubleTapTerm;
        }

        /// <summary>
        /// Takes the button's state from one report; a state equal to the last one does nothing.
        /// </summary>
        public void Process(bool pressed)
        {
            lock (_lock)
            {
                if (pressed == _pressed)
                {
                    return;
                }

                _pressed = pressed;

                if (pressed)
                {
                    Recognized?.Invoke(TapGesture.Press);
                    _state = _state == State.WaitingForSecondTap ? State.SecondPress : State.FirstPress;
                    StartTimer(SingleTapTerm);
                    return;
                }

                Recognized?.Invoke(TapGesture.Release);
                StopTimer();
                switch (_state)
                {
                    case State.FirstPress:
                        _state = State.WaitingForSecondTap;
                        StartTimer(DoubleTapTerm);
                        break;
                    case State.SecondPress:
                        _state = State.Idle;
                        Recognized?.Invoke(TapGesture.DoubleClick);
                        break;
                    default:
                        // A hold or a cancelled press ends with its release.
                        _state = State.Idle;
                        break;
                }
            }
        }

        /// <summary>
        /// Drops the gesture in progress: the current press gives no click, double click or hold,
        /// and a tap waiting for its second press gives no click.
        /// </summary>
        public void Cancel()
        {
            lock (_lock)
            {
                StopTimer();
                _state = _pressed ? State.Cancelled : State.Idle;
            }
        }

        private void StartTimer(int milliseconds)
        {
            StopTimer();
            _timer = new Timer(OnTimer, _timerGeneration, milliseconds, Timeout.Infinite);
        }

        /// <summary>
        /// A callback already on its way when the timer is stopped sees a newer generation and
        /// does nothing.
        /// </summary>
        private void StopTimer()
        {
            _timerGeneration++;
            _timer?.Dispose();
            _timer = null;
        }

        private void OnTimer(object generation)
        {
            lock (_lock)
            {
                if ((int)generation != _timerGeneration)
                {
                    return;
                }

                StopTimer();
                switch (_state)
                {
                    case State.FirstPress:
                    case State.SecondPress:
                        _state = State.Held;
                        Recognized?.Invoke(TapGesture.Hold);
                        break;
                    case State.WaitingForSecondTap:
                        _state = State.Idle;
                        Recognized?.Invoke(TapGesture.Click);
                        break;
                }
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                StopTimer();
            }
        }
    }
}
