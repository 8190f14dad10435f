/*
 * A Xamarin.Forms content view whose layout comes from its paired XAML markup.
 */
using System;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    public partial class LoginQuestion : ContentView
    {
        public LoginQuestion ()
        {
            // Builds the XAML-declared children, so they exist only after this call.
            InitializeComponent ();
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            
        }
    }
}
