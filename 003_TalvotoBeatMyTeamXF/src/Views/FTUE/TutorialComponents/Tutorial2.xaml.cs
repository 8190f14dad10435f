using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    /// <summary>
    /// Tutorial 2 view.
    /// </summary>
    public partial class Tutorial2 : Grid
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Tutorial2"/> class.
        /// </summary>
        public Tutorial2()
        {
            InitializeComponent();
            // Row order must match the Grid.Row indexes used in the XAML.
            RowDefinitions.Add(new RowDefinition{Height = Converter.ToScreenWidth(12)}); //Header
            RowDefinitions.Add(new RowDefinition{ Height = new GridLength(1, GridUnitType.Star) }); //Popup Image
            RowDefinitions.Add(new RowDefinition{Height = Converter.ToScreenWidth(5)}); // Buttons
            RowDefinitions.Add(new RowDefinition {Height = Converter.ToScreenWidth(1) }); //Popup bottom
            // Next and Previous span rows 2–4 and align to the bottom, so this row lets them hang
            // below the popup bottom.
            RowDefinitions.Add(new RowDefinition{Height = Converter.ToScreenWidth(5)});
        }
    }
}
