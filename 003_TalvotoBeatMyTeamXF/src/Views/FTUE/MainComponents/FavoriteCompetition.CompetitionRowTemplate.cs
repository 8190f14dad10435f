/*
 * Builds the view for one competition row: a two-column grid with the competition name and its
 * area name in parentheses, then a thin translucent separator line beneath it. Tapping the row
 * runs a command taken from the nearest FTUEMain ancestor and passes it the row's own data item.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.MainComponents
{
	public partial class FavoriteCompetition : Grid
	{
		private object LoadDataTemplate()
		{
			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
			// The command comes from the BindingContext of the nearest FTUEMain ancestor, so it
			// resolves only after the row sits inside an FTUEMain.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
				new Binding("BindingContext.FavCompetitionsSelectedCommand",
					source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(FTUEMain))));
			// "." passes the row's whole binding context, the competition item itself, as the
			// command parameter.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

			WidthExtension columnSpacing = new WidthExtension { Parameter = "2" };
			ThicknessExtension padding = new ThicknessExtension { Parameter = new Thickness(5, 3, 0, 3) };

			Grid grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			// These extensions are called directly with a null service provider, and the result is
			// cast to the property's type.
			grid.ColumnSpacing = (double)((IMarkupExtension)columnSpacing).ProvideValue(null);
			grid.Padding = (Thickness)((IMarkupExtension)padding).ProvideValue(null);

			FixedFontSizeExtension fontSize = new FixedFontSizeExtension { Parameter = 14d };
			Label favCompetitionName = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				IsEnabled = false
			};
			favCompetitionName.SetBinding(Label.TextProperty, new Binding("Name"));
			Grid.SetColumn(favCompetitionName, 0);
			favCompetitionName.FontSize = (double)((IMarkupExtension)fontSize).ProvideValue(null);
			grid.Children.Add(favCompetitionName);

			FixedFontSizeExtension areaFontSize = new FixedFontSizeExtension { Parameter = 14d };
			Label favCompetitionAreaName = new Label();
			// The area name is wrapped in parentheses, so "Europe" is shown as "(Europe)".
			favCompetitionAreaName.SetBinding(Label.TextProperty, new Binding("Area.Name", stringFormat: "({0})"));
			Grid.SetColumn(favCompetitionAreaName, 1);
			favCompetitionAreaName.FontSize = (double)((IMarkupExtension)areaFontSize).ProvideValue(null);
			favCompetitionAreaName.IsEnabled = false;
			favCompetitionAreaName.VerticalTextAlignment = TextAlignment.Center;
			grid.Children.Add(favCompetitionAreaName);

			// A half-unit-high line of white at 20% opacity separates this row from the next.
			BoxView boxView = new BoxView
			{
				HeightRequest = 0.5,
				VerticalOptions = LayoutOptions.Start,
				BackgroundColor = new Color(1, 1, 1, 0.2f)
			};

			StackLayout stackLayout = new StackLayout();
			// The recognizer is attached to the outer stack, so a tap on the labels or the
			// separator triggers the command.
			stackLayout.GestureRecognizers.Add(tapGestureRecognizer);
			stackLayout.Children.Add(grid);
			stackLayout.Children.Add(boxView);
			return stackLayout;
		}
	}
}
