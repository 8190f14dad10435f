/*
 * Gives each mission list item a view built in code, whose content is bound to the item's
 * MissionState through a converter looked up by key, first in the page's resources and then in the
 * application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Missions
    {
        public Missions()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since missionList is only set once the XAML has
            // been loaded.
            missionList.ItemTemplate = CreateMissionTemplate();
        }

        #region

        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(Missions));
            missionList = this.FindByName<AiForms.Layouts.RepeatableStack>("missionList");
            skipFrame = this.FindByName<Xamarin.Forms.Frame>("skipFrame");
            cantSkipFrame = this.FindByName<Xamarin.Forms.Frame>("cantSkipFrame");
            animGrid = this.FindByName<Xamarin.Forms.Grid>("animGrid");
        }

        #endregion

        private DataTemplate CreateMissionTemplate()
        {
            return new DataTemplate(() =>
            {
                var missionView = new ContentView();
                // The converter lookup runs each time the template builds a view; if no entry is
                // found, the binding gets a null converter.
                missionView.SetBinding(ContentView.ContentProperty, new Binding("MissionState", converter: FindMissionContentConverter()));
                return missionView;
            });
        }

        private IValueConverter FindMissionContentConverter()
        {
            object converter;
            // Page resources win over application ones; an entry here that is not an
            // IValueConverter returns null instead of falling through.
            if (Resources != null && Resources.TryGetValue("MissionContentConverter", out converter))
                return converter as IValueConverter;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("MissionContentConverter", out converter))
                return converter as IValueConverter;

            return null;
        }
    }
}
