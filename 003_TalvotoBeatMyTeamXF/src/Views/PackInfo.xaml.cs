/*
 * Builds a view from its XAML, then adds the eight rows of its `content` grid in code, in
 * top-to-bottom order. Seven row heights are fixed values passed through Converter.ToScreenWidth,
 * and one row sizes to its content.
 */
using Talvoto.BeatMyTeam.Resources;
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Ioc;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PackInfo : ContentView
    {
        public PackInfo()
        {
            // Must run first, because it creates the `content` grid that the following lines add
            // rows to.
            InitializeComponent();
            content.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(13d) });
            content.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(8d) });
            content.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(50d) });
            content.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5d) });
            // The fifth row is the only one that grows and shrinks with what is placed in it.
            content.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            content.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(4d) });
            content.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1d) });
            content.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(4d) });
        }
    }
}
