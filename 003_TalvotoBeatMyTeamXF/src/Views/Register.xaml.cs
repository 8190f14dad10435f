/*
 * Xamarin.Forms page whose XAML is compiled at build time and loaded by its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Register : ContentPage
    {
        public Register()
        {
            // Named XAML elements are null until this runs.
            InitializeComponent();
        }
    }
}
