/*
 * Code-behind for a compiled XAML content view that only loads its markup.
 */
using System.Xml; using Prism.Mvvm;using System; using System.Reflection; using Xamarin.Forms.Xaml;using Xamarin.Forms; 
namespace Talvoto.BeatMyTeam.XF.Views { 
	[Xamarin.Forms.Xaml.XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangeLanguage: Xamarin.Forms.ContentView {
		public ChangeLanguage () {
			// Without this call, the XAML-declared controls are never created.
			InitializeComponent ();
		}
	}
}
