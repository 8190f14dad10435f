/*
 * Builds three grids declared in the XAML and ties each one's visibility to its own property on
 * the binding context, so the context decides which step shows. All sizing is set in code: fixed
 * rows and columns go through Converter.ToScreenWidth, and a star row lets the first two grids
 * fill the leftover height.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FTUEWorkFlow : ContentView
    {
        public FTUEWorkFlow()
        {
            // Must run first, since it creates firstGrid, secondGird and thirdGrid, which the
            // lines below use.
            InitializeComponent();
            // The path is looked up on the BindingContext, which this view takes from its parent
            // unless one is set.
            firstGrid.SetBinding(IsVisibleProperty, "FirstFlow");
            firstGrid.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(82) });
            firstGrid.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(10) });
            firstGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            firstGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = Converter.ToScreenWidth(50) });
            firstGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = Converter.ToScreenWidth(50) });
            secondGird.SetBinding(IsVisibleProperty, "SecondFlow");
            secondGird.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(82) });
            secondGird.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(10) });
            secondGird.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            // As in the other two grids, the column values add up to 100: 50+50, 37+63 and
            // 23+50+27.
            secondGird.ColumnDefinitions.Add(new ColumnDefinition() { Width = Converter.ToScreenWidth(37) });
            secondGird.ColumnDefinitions.Add(new ColumnDefinition() { Width = Converter.ToScreenWidth(63) });
            thirdGrid.SetBinding(IsVisibleProperty, "ThirdFlow");
            // This grid has no star row, so its rows add up to a fixed 13+10+87 = 110 before
            // conversion.
            thirdGrid.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(13) });
            thirdGrid.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(10) });
            thirdGrid.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(87) });
            thirdGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = Converter.ToScreenWidth(23) });
            thirdGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = Converter.ToScreenWidth(50) });
            thirdGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = Converter.ToScreenWidth(27) });
        }
    }
}
