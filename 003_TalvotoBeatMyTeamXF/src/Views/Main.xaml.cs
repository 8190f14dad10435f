/*
 * Sets up the root layout of a Xamarin.Forms view: once its XAML is loaded, the constructor
 * appends seven rows to the root Grid and then calls SubscribeViewModel.
 */
using System;
using Lottie.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Talvoto.BeatMyTeam.XF.Helpers;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Main : ContentView
	{
        public Main()
        {
            // Must run first because it loads the XAML that sets Content, which the following
            // lines require to be a Grid.
            InitializeComponent();
            (Content as Grid).RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(12) });
            (Content as Grid).RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(16) });
            (Content as Grid).RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(18) });
            (Content as Grid).RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            (Content as Grid).RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(9) });
            (Content as Grid).RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(9) });
            (Content as Grid).RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(45) });
            // Runs only after all seven rows have been added.
            SubscribeViewModel();
        }
	}
}
