/*
 * Code-behind for a grid view whose layout comes from compiled XAML, built when constructed.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Pack : CustomMrGrid
    {
        public Pack()
        {
            // Loads the XAML markup and creates its named child elements.
            InitializeComponent();
        }
    }
}
