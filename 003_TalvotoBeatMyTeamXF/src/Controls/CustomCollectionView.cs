/*
 * Adds a bindable IsItemAnimation flag to a CollectionView: setting it to true fades the list in
 * to full opacity after a short delay, and setting it to false does nothing.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    public class CustomCollectionView : CollectionView
    {
        public static readonly BindableProperty IsItemAnimationProperty = BindableProperty.Create(nameof(IsItemAnimation),
                                                                                                  typeof(bool),
                                                                                                  typeof(CustomCollectionView),
                                                                                                  false,
                                                                                                  propertyChanged: IsItemAnimationPropertyChanged);

        public bool IsItemAnimation
        {
            get => (bool)GetValue(IsItemAnimationProperty);
            set => SetValue(IsItemAnimationProperty, value);
        }

        static void IsItemAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var content = bindable as CollectionView;
            if (newValue.GetType() == typeof(bool) && (bool)newValue)
            {
                // The fade runs on the main thread. It waits 200 ms, then animates Opacity to 1
                // over 250 ms, so the list is fully shown about 450 ms after the flag is set.
                // Nothing here lowers Opacity, so the fade only shows if Opacity starts below 1.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(200);
                    await content.FadeTo(1, 250);
                });
            }
        }
    }
}
