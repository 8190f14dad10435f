/*
 * A Grid with three rows, two sized by Converter.ToScreenWidth and the last taking the remaining
 * space, that scrolls its carousel when two MessagingCenter messages arrive from any sender. Each
 * handler runs its scroll on the main thread. ShowClaimWinnings jumps to the last item without
 * animation, and ChangeContestTab animates to the index the message carries. Exceptions are sent
 * to the ITelemetryService resolved from the Prism container instead of escaping.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Microsoft.AppCenter.Crashes;
using Prism;
using Prism.Ioc;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Contests : Grid
    {
        public Contests()
        {
            InitializeComponent();

            RowDefinitions.Add(new RowDefinition(){ Height = Converter.ToScreenWidth(15d) });
            RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(10d) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Star) });

            MessagingCenter.Subscribe<object>(this, MessagingEvents.ShowClaimWinnings, s =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // With five items the index is 4; if ItemsSource is not an
                        // ObservableCollection<object>, the cast yields null and the catch reports
                        // the exception.
                        var lastIndex = (carousel.ItemsSource as System.Collections.ObjectModel.ObservableCollection<object>).Count - 1;
                        carousel.ScrollTo(lastIndex, position: ScrollToPosition.MakeVisible, animate: false);
                    }
                    catch (Exception ex)
                    {
                        (Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as
                            ITelemetryService).TrackException(ex, null);
                    }
                });
            });

            MessagingCenter.Subscribe<object, int>(this, MessagingEvents.ChangeContestTab, (s, e) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {                        
                        // The message payload e is used directly as the carousel item index.
                        carousel.ScrollTo(e, position: ScrollToPosition.MakeVisible, animate: true);
                    }
                    catch (Exception ex)
                    {
                        (Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as
                            ITelemetryService).TrackException(ex, null);
                    }
                });
            });
        }
    }
}
