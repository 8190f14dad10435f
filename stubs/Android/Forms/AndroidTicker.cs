// Part of the Xamarin.Forms Android platform stand-in: the animation clock. While animations run, it
// signals them every 16 ms on the main looper with the time really passed, so each runs to its end in
// its own duration.
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class AndroidTicker : Ticker
    {
        private const int FrameMillis = 16;

        private readonly Handler _handler;
        private int _generation;

        public AndroidTicker(Handler handler)
        {
            _handler = handler;
        }

        protected override void EnableTimer()
        {
            var generation = ++_generation;
            _handler.PostDelayed(() => Tick(generation), FrameMillis);
        }

        protected override void DisableTimer()
        {
            _generation++;
        }

        private void Tick(int generation)
        {
            if (generation != _generation)
                return;

            SendSignals();
            if (generation == _generation)
                _handler.PostDelayed(() => Tick(generation), FrameMillis);
        }
    }
}
