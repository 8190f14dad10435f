/*
 * Draws a progress bar from pictures. The constructor builds two three-part tracks, each with
 * auto-sized end caps and a stretched middle. The background track fills a root grid; the progress
 * track sits in the first column of a two-column grid laid over it. Each Progress change calls
 * SetProgress, which sets the two columns' star widths to Progress and 100 minus Progress, so the
 * progress track covers that share of the bar. The two column definitions are held as fields so
 * they can be resized in place without rebuilding the layout.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    /// <summary>
    /// A bar drawn from pictures: the background track and, over it, the progress track cut at
    /// Progress percent (0 to 100).
    /// </summary>
    public class ProgressBar : ContentView
    {
        public static readonly BindableProperty BackgroundImageProperty = BindableProperty.Create(nameof(BackgroundImage), typeof(string), typeof(ProgressBar));
        public static readonly BindableProperty LeftBackgroundImageProperty = BindableProperty.Create(nameof(LeftBackgroundImage), typeof(string), typeof(ProgressBar));
        public static readonly BindableProperty RightBackgroundImageProperty = BindableProperty.Create(nameof(RightBackgroundImage), typeof(string), typeof(ProgressBar));
        public static readonly BindableProperty ProgressImageProperty = BindableProperty.Create(nameof(ProgressImage), typeof(string), typeof(ProgressBar));
        public static readonly BindableProperty ProgressLeftImageProperty = BindableProperty.Create(nameof(ProgressLeftImage), typeof(string), typeof(ProgressBar));
        public static readonly BindableProperty ProgressRightImageProperty = BindableProperty.Create(nameof(ProgressRightImage), typeof(string), typeof(ProgressBar));
        /// <summary>
        /// The callback runs on every new value. The default of 0 already matches the fields'
        /// initial widths, so the bar starts empty with no call at construction.
        /// </summary>
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(ProgressBar), 0.0,
                                                                                           propertyChanged: (b, o, n) => ((ProgressBar)b).SetProgress());

        public string BackgroundImage { get => (string)GetValue(BackgroundImageProperty); set => SetValue(BackgroundImageProperty, value); }
        public string LeftBackgroundImage { get => (string)GetValue(LeftBackgroundImageProperty); set => SetValue(LeftBackgroundImageProperty, value); }
        public string RightBackgroundImage { get => (string)GetValue(RightBackgroundImageProperty); set => SetValue(RightBackgroundImageProperty, value); }
        public string ProgressImage { get => (string)GetValue(ProgressImageProperty); set => SetValue(ProgressImageProperty, value); }
        public string ProgressLeftImage { get => (string)GetValue(ProgressLeftImageProperty); set => SetValue(ProgressLeftImageProperty, value); }
        public string ProgressRightImage { get => (string)GetValue(ProgressRightImageProperty); set => SetValue(ProgressRightImageProperty, value); }
        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }

        /// <summary>
        /// Star widths are shares of the bar's width: Progress 30 gives 30* and 70*, so the first
        /// column takes 30 percent. They start at 0* and 100*.
        /// </summary>
        private readonly ColumnDefinition _done = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Star) };
        private readonly ColumnDefinition _left = new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) };

        public ProgressBar()
        {
            var track = Track(nameof(LeftBackgroundImage), nameof(BackgroundImage), nameof(RightBackgroundImage));
            var progress = Track(nameof(ProgressLeftImage), nameof(ProgressImage), nameof(ProgressRightImage));
            var bar = new Grid { ColumnSpacing = 0, ColumnDefinitions = { _done, _left } };
            bar.Children.Add(progress, 0, 0);
            var root = new Grid();
            root.Children.Add(track);
            root.Children.Add(bar);
            Content = root;
        }

        private Grid Track(string left, string middle, string right)
        {
            // The caps take their pictures' own widths and the middle column takes the rest, so
            // only the middle picture stretches or shrinks as the bar's column narrows.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition(), new ColumnDefinition { Width = GridLength.Auto } }
            };
            string[] sources = { left, middle, right };
            for (int i = 0; i < sources.Length; i++)
            {
                var image = new CachedImage { Aspect = Aspect.Fill };
                // Each picture binds by name to one of this control's string properties, so
                // changing for example ProgressImage updates that piece alone.
                image.SetBinding(CachedImage.SourceProperty, new Binding(sources[i], source: this));
                grid.Children.Add(image, i, 0);
            }
            return grid;
        }

        private void SetProgress()
        {
            _done.Width = new GridLength(Progress, GridUnitType.Star);
            // Progress is used as given. Inside 0 to 100 both widths are non-negative: 100 gives
            // 100* and 0*, a full bar, and 0 gives an empty one.
            _left.Width = new GridLength(100 - Progress, GridUnitType.Star);
        }
    }
}
