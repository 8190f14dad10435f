/*
 * Code-behind for a view whose content and layout come entirely from its compiled XAML markup.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class Promotion : ContentView
    {
        public Promotion()
        {
            // Builds the XAML-declared elements; named controls stay null until this call.
            InitializeComponent ();
        }
    }
}
