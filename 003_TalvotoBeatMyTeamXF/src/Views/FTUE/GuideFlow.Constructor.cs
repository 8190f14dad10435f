/*
 * Creates a content view whose layout comes from compiled XAML.
 */
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuideFlow : ContentView
    {
        public GuideFlow()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
