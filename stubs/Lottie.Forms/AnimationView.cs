// Stand-in for Lottie.Forms.AnimationView (Com.Airbnb.Xamarin.Forms.Lottie): a view that plays an animation
// file. Nothing is drawn; playing keeps the clock: OnPlay when it starts, and at the end of a pass either
// IsPlaying false and OnFinish, or, while Loop is set, playing on until Loop is cleared (then the pass under way
// is the last) or IsPlaying is set false. A pass lasts one second, or the frames of PlayFrameSegment at 60
// frames a second, divided by Speed.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        private const double FramesPerSecond = 60;
        private static readonly TimeSpan DefaultPassLength = TimeSpan.FromSeconds(1);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView),
                propertyChanged: (b, o, n) => ((AnimationView)b).AutoPlayIfSet());

        public static readonly BindableProperty IsPlayingProperty =
            BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(AnimationView), false,
                propertyChanged: (b, o, n) => ((AnimationView)b).OnIsPlayingChanged((bool)n));

        public static readonly BindableProperty LoopProperty =
            BindableProperty.Create(nameof(Loop), typeof(bool), typeof(AnimationView), false,
                propertyChanged: (b, o, n) => ((AnimationView)b).OnLoopChanged((bool)n));

        public static readonly BindableProperty SpeedProperty =
            BindableProperty.Create(nameof(Speed), typeof(float), typeof(AnimationView), 1f);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), false,
                propertyChanged: (b, o, n) => ((AnimationView)b).AutoPlayIfSet());

        // Each started pass gets a new number; a timer whose pass was replaced or stopped does nothing.
        private int _pass;
        private TimeSpan _passLength;
        private bool _looping;
        private bool _settingIsPlaying;

        public event EventHandler OnPlay;

        public event EventHandler OnFinish;

        /// <summary>The animation file name, e.g. "coins.json".</summary>
        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>Setting it true starts the animation from its beginning; false stops it.</summary>
        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }

        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }

        public float Speed
        {
            get => (float)GetValue(SpeedProperty);
            set => SetValue(SpeedProperty, value);
        }

        /// <summary>Plays as soon as an animation is set.</summary>
        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        /// <summary>Plays the animation from its beginning.</summary>
        public void Play()
        {
            Start(DefaultPassLength);
        }

        /// <summary>Plays the frames from minFrame to maxFrame.</summary>
        public void PlayFrameSegment(int minFrame, int maxFrame)
        {
            Start(TimeSpan.FromSeconds(Math.Abs(maxFrame - minFrame) / FramesPerSecond));
        }

        /// <summary>Where the last progress play stopped, in frames.</summary>
        public float Progress { get; set; }

        /// <summary>
        /// Plays from start (or the current Progress) to end (or progress), leaving Progress there; with
        /// neither, plays to the animation's end. Completes when the pass finishes.
        /// </summary>
        public Task PlayWithProgress(float? progress = null, float? start = null, float? end = null)
        {
            var from = start ?? Progress;
            var to = end ?? progress;
            var finished = new TaskCompletionSource<bool>();
            EventHandler onFinish = null;
            onFinish = (sender, e) =>
            {
                OnFinish -= onFinish;
                Progress = to ?? from;
                finished.TrySetResult(true);
            };
            OnFinish += onFinish;
            Start(to.HasValue ? TimeSpan.FromSeconds(Math.Abs(to.Value - from) / FramesPerSecond) : DefaultPassLength);
            return finished.Task;
        }

        private void AutoPlayIfSet()
        {
            if (AutoPlay && !string.IsNullOrEmpty(Animation) && !IsPlaying)
            {
                IsPlaying = true;
            }
        }

        private void OnIsPlayingChanged(bool isPlaying)
        {
            if (_settingIsPlaying)
            {
                return;
            }

            if (isPlaying)
            {
                Start(DefaultPassLength);
            }
            else
            {
                _pass++;
            }
        }

        private void OnLoopChanged(bool loop)
        {
            if (!loop && _looping && IsPlaying)
            {
                _looping = false;
                RunPass(_pass);
            }
        }

        private void Start(TimeSpan passLength)
        {
            var pass = ++_pass;
            _passLength = passLength;
            _looping = false;
            SetIsPlaying(true);
            OnPlay?.Invoke(this, EventArgs.Empty);
            RunPass(pass);
        }

        private void RunPass(int pass)
        {
            var speed = Speed > 0 ? Speed : 1f;
            Device.StartTimer(TimeSpan.FromTicks((long)(_passLength.Ticks / speed)), () =>
            {
                if (pass != _pass)
                {
                    return false;
                }

                if (Loop)
                {
                    // No timer runs while looping; clearing Loop plays one more pass to the end.
                    _looping = true;
                    return false;
                }

                _pass++;
                SetIsPlaying(false);
                OnFinish?.Invoke(this, EventArgs.Empty);
                return false;
            });
        }

        private void SetIsPlaying(bool value)
        {
            _settingIsPlaying = true;
            try
            {
                IsPlaying = value;
            }
            finally
            {
                _settingIsPlaying = false;
            }
        }
    }
}
