/*
 * Sets up a Grid view that, once its XAML is loaded, registers itself on its view model's Model
 * and configures its list. It then adds eight rows that alternate proportional and fixed heights.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.ViewModels;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpeningPack : Grid
    {
        public OpeningPack()
        {
            // InitializeComponent has to run first so that BindingContext and allList exist. A
            // BindingContext that is not an OpeningPackViewModel gives null from the cast, and the
            // next line then throws.
            InitializeComponent();            
            (BindingContext as OpeningPackViewModel).Model.OpeningPack = this;
            allList.Margin = Converter.Thickness(3.0, 0.0); 
            allList.ItemTemplate = new OpeningPackDataSelector();

            // The three star rows split the leftover height 12:10:8, so 300 units left over become
            // 120, 100 and 80.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(12.0, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(40.0) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(10.0, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(55.0) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(8.0, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10.0) });
            // This Auto row sizes to its content.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(7.0) });

        }
    }
}
