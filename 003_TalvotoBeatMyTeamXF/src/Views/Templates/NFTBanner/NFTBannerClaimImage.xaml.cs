/*
 * Code-behind for a view whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.NFTBanner
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NFTBannerClaimImage 
	{
	
		public NFTBannerClaimImage()
		{
			// Builds the XAML-declared elements before the view can be used.
			InitializeComponent();
		}

	}
}
