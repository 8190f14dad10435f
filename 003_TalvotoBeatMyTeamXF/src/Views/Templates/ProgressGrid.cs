using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Templates
{
    /// <summary>
    /// Mission progress bar: the "progressbar" track with the "achievements_progress_bar" fill drawn
    /// over it, as wide as ProgressValue percent of the bar.
    /// </summary>
    public class ProgressGrid : Grid
    {
        public static readonly BindableProperty ProgressValueProperty =
            BindableProperty.Create(nameof(ProgressValue), typeof(int), typeof(ProgressGrid), 0,
                propertyChanged: (bindable, oldValue, newValue) => ((ProgressGrid)bindable).UpdateBar());

        private readonly CachedImage bar;

        public ProgressGrid()
        {
            // The fill exists before the first child is added: adding a child lays the grid out,
            // which sizes the fill.
            bar = new CachedImage { Source = "achievements_progress_bar", Aspect = Aspect.Fill, HorizontalOptions = LayoutOptions.Start, WidthRequest = 0 };
            Children.Add(new CachedImage { Source = "progressbar", Aspect = Aspect.Fill });
            Children.Add(bar);
        }

        public int ProgressValue
        {
            get => (int)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            UpdateBar();
        }

        private void UpdateBar()
        {
            var width = Width > 0 ? Width : WidthRequest;
            bar.WidthRequest = width > 0 ? width * Math.Max(0, Math.Min(100, ProgressValue)) / 100d : 0;
        }
    }
}
