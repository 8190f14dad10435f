/*
 * Grid subclass whose content comes from its XAML, compiled at build time.
 */
using System.Numerics;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Error : Grid
	{
        public Error()
		{
			// Builds the XAML-declared children; they don't exist before this call.
			InitializeComponent();
		}
	}
}
