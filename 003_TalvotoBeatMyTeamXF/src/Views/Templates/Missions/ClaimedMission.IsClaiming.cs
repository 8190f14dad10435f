/*
 * Gives the mission template a bindable IsClaiming flag whose changes resize the title label: 14
 * while claiming, 11 otherwise.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.Missions
{
    public partial class ClaimedMission : ContentView
    {
        /// <summary>
        /// Because the default is false, the callback runs only when the value actually changes, so
        /// the title keeps its initial size until IsClaiming first becomes true.
        /// </summary>
        public static BindableProperty IsClaimingProperty = BindableProperty.Create(nameof(IsClaiming), typeof(bool), typeof(ClaimedMission), default(bool),
                   propertyChanged: OnSelectedChanged);
        public bool IsClaiming
        {
            get { return (bool)GetValue(IsClaimingProperty); }
            set { SetValue(IsClaimingProperty, value); }
        }

        static void OnSelectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = (ClaimedMission)bindable;
            if ((bool)newValue)
            {
                self.title.FontSize = 14;
            }
            else
            {
                self.title.FontSize = 11;
            }

        }
    }
}
