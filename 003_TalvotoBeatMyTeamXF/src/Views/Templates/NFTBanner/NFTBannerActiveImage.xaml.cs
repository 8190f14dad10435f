/*
 * Code-behind for a compiled XAML banner view built on CustomMrGrid, which only loads its markup.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FFImageLoading;
using FFImageLoading.Forms;
using Xamarin.Forms.Xaml.Internals;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.NFTBanner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFTBannerActiveImage : CustomMrGrid
    {
        public NFTBannerActiveImage()
        {
            // Creates the children declared in the paired XAML; named elements stay null until
            // this call.
            InitializeComponent();
        }
    }
}
