/*
 * Builds a match card in code: a five-column header with the teams, the schedule or score, and an
 * expand arrow, above a hidden details grid that lists MatchesDetails. Converters bound to
 * AutomationId receive the card or the arrow as their parameter.
 */
using System;
using AiForms.Layouts;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.DataTemplates;
using Talvoto.BeatMyTeam.XF.Extensions;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
	public partial class Match : Grid
	{
		private Match content;
		private Grid matchesGrid;
		private Label labelDate;
		private Label labelTime;
		private CachedImage personArrow;
		private Label labelHomeTeam;
		private Label labelAwayTeam;
		private Span labelHomeTeamScore;
		private Span labelSeparator;
		private Span labelAwayTeamScore;
		private Grid matchesList;
		private RepeatableStack homeList;

		private void InitializeComponent()
		{
			content = this;
			matchesGrid = new Grid();
			labelDate = new Label();
			labelTime = new Label();
			personArrow = new CachedImage();
			labelHomeTeam = new Label();
			labelAwayTeam = new Label();
			labelHomeTeamScore = new Span();
			labelSeparator = new Span();
			labelAwayTeamScore = new Span();
			matchesList = new Grid();
			homeList = new RepeatableStack();
			// The card's own name scope, as compiled XAML gives it: MatchesExpandConverter and
			// MatchesHideConverter find matchesGrid and matchesList by name.
			Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
			Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("matchesGrid", matchesGrid);
			nameScope.RegisterName("matchesList", matchesList);

			SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
			SetBinding(AutomationIdProperty, new Binding("IsCollapse", converter: (IValueConverter)FindResource("MatchesExpandConverter"), converterParameter: content));

			Resources.Add("HomeTeam", new DataTemplate(LoadHomeTeamTemplate));
			Resources.Add("AwayTeam", new DataTemplate(LoadAwayTeamTemplate));
			var matchDetail = new MatchesDetailDataTemplates
			{
				HomeTeam = (DataTemplate)FindResource("HomeTeam"),
				AwayTeam = (DataTemplate)FindResource("AwayTeam")
			};
			Resources.Add("MatchDetail", matchDetail);

			matchesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
			matchesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) });
			matchesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27.5, GridUnitType.Star) });
			matchesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27.5, GridUnitType.Star) });
			matchesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
			matchesGrid.HeightRequest = (double)ProvideValue(new WidthExtension { Parameter = "11" });
			matchesGrid.SetBinding(AutomationIdProperty, new Binding("IsHide", converter: (IValueConverter)FindResource("MatchesHideConverter"), converterParameter: content));

			var headerRow = new RowDefinition();
			headerRow.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: (IValueConverter)FindResource("WidthConverter"), converterParameter: "11"));
			matchesGrid.RowDefinitions.Add(headerRow);
			matchesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var backgroundImage = new CachedImage();
			backgroundImage.SetValue(Grid.ColumnSpanProperty, 5);
			backgroundImage.SetBinding(CachedImage.SourceProperty, new Binding("BackgroundImage"));
			backgroundImage.Aspect = Aspect.Fill;
			matchesGrid.Children.Add(backgroundImage);

			var scheduleStack = new StackLayout();
			scheduleStack.SetValue(Grid.ColumnProperty, 2);
			scheduleStack.VerticalOptions = LayoutOptions.Center;
			scheduleStack.HorizontalOptions = LayoutOptions.Center;
			scheduleStack.SetBinding(IsVisibleProperty, new Binding("IsScheduled"));
			scheduleStack.Spacing = 0;

			labelDate.SetBinding(Label.TextProperty, new Binding("Date"));
			labelDate.FontFamily = (string)FindResource("MediumFont");
			labelDate.FontSize = (double)ProvideValue(new FontSizeExtension { Parameter = FontSizeType.Medium });
			labelDate.TextColor = Color.FromHex("#00C6FF");
			labelDate.HorizontalOptions = LayoutOptions.Center;
			labelDate.VerticalOptions = LayoutOptions.End;
			scheduleStack.Children.Add(labelDate);

			labelTime.SetBinding(Label.TextProperty, new Binding("Time"));
			labelTime.FontFamily = (string)FindResource("RegularFont");
			labelTime.FontSize = (double)ProvideValue(new FontSizeExtension { Parameter = FontSizeType.Medium });
			labelTime.TextColor = Color.FromHex("#00C6FF");
			labelTime.HorizontalOptions = LayoutOptions.Center;
			labelTime.VerticalOptions = LayoutOptions.Center;
			scheduleStack.Children.Add(labelTime);
			matchesGrid.Children.Add(scheduleStack);

			personArrow.SetValue(Grid.ColumnProperty, 4);
			personArrow.Source = ImageSource.FromFile("down_arrow");
			personArrow.SetBinding(IsVisibleProperty, new Binding("IsScheduled", converter: (IValueConverter)FindResource("InverseBoolConverter")));
			personArrow.SetBinding(AutomationIdProperty, new Binding("IsCollapse", converter: (IValueConverter)FindResource("CollapseArrowRotationConverter"), converterParameter: personArrow));
			personArrow.HorizontalOptions = LayoutOptions.Center;
			personArrow.VerticalOptions = LayoutOptions.Center;
			personArrow.WidthRequest = (double)ProvideValue(new WidthExtension { Parameter = "3.5" });
			personArrow.HeightRequest = (double)ProvideValue(new WidthExtension { Parameter = "3.5" });
			personArrow.Margin = (Thickness)ProvideValue(new ThicknessExtension { Parameter = new Thickness(2, 0, 0, 0) });
			personArrow.TranslationX = (double)ProvideValue(new WidthExtension { Parameter = "-2" });
			matchesGrid.Children.Add(personArrow);

			var labelMinute = new Label();
			labelMinute.WidthRequest = (double)ProvideValue(new WidthExtension { Parameter = "5" });
			labelMinute.SetBinding(Label.TextProperty, new Binding("Minute"));
			labelMinute.FontFamily = (string)FindResource("RegularFont");
			labelMinute.FontSize = (double)ProvideValue(new FontSizeExtension { Parameter = FontSizeType.Small });
			labelMinute.SetBinding(Label.TextColorProperty, new Binding("MinuteColor"));
			labelMinute.HorizontalOptions = LayoutOptions.Center;
			labelMinute.VerticalOptions = LayoutOptions.Center;
			labelMinute.SetBinding(IsVisibleProperty, new Binding("IsRunning"));
			matchesGrid.Children.Add(labelMinute);

			labelHomeTeam.SetValue(Grid.ColumnProperty, 1);
			labelHomeTeam.SetBinding(Label.TextProperty, new Binding("HomeTeam"));
			labelHomeTeam.FontFamily = (string)FindResource("MediumFont");
			labelHomeTeam.FontSize = (double)ProvideValue(new FontSizeExtension { Parameter = FontSizeType.Medium });
			labelHomeTeam.TextColor = Color.White;
			labelHomeTeam.HorizontalTextAlignment = TextAlignment.End;
			labelHomeTeam.VerticalTextAlignment = TextAlignment.Center;
			labelHomeTeam.LineBreakMode = LineBreakMode.TailTruncation;
			matchesGrid.Children.Add(labelHomeTeam);

			labelAwayTeam.SetValue(Grid.ColumnProperty, 3);
			labelAwayTeam.SetBinding(Label.TextProperty, new Binding("AwayTeam"));
			labelAwayTeam.FontFamily = (string)FindResource("MediumFont");
			labelAwayTeam.FontSize = (double)ProvideValue(new FontSizeExtension { Parameter = FontSizeType.Medium });
			labelAwayTeam.TextColor = Color.White;
			labelAwayTeam.HorizontalTextAlignment = TextAlignment.Start;
			labelAwayTeam.VerticalTextAlignment = TextAlignment.Center;
			labelAwayTeam.LineBreakMode = LineBreakMode.TailTruncation;
			matchesGrid.Children.Add(labelAwayTeam);

			var scoreStack = new StackLayout();
			scoreStack.SetValue(Grid.ColumnProperty, 2);
			scoreStack.Spacing = 0;
			scoreStack.VerticalOptions = LayoutOptions.Center;
			scoreStack.SetBinding(IsVisibleProperty, new Binding("IsScheduled", converter: (IValueConverter)FindResource("InverseBoolConverter")));

			var labelScore = new Label();
			labelScore.VerticalTextAlignment = TextAlignment.Center;
			labelScore.HorizontalTextAlignment = TextAlignment.Center;
			labelScore.FontFamily = (string)FindResource("RegularFont");
			labelScore.FontSize = (double)ProvideValue(new FixedFontSizeExtension { Parameter = 16d });
			labelScore.SetBinding(Label.TextColorProperty, new Binding("ScoreColour"));
			var scoreText = new FormattedString();
			labelHomeTeamScore.SetBinding(Span.TextProperty, new Binding("HomeTeamScore"));
			scoreText.Spans.Add(labelHomeTeamScore);
			labelSeparator.Text = " - ";
			scoreText.Spans.Add(labelSeparator);
			labelAwayTeamScore.SetBinding(Span.TextProperty, new Binding("AwayTeamScore"));
			scoreText.Spans.Add(labelAwayTeamScore);
			labelScore.FormattedText = scoreText;
			scoreStack.Children.Add(labelScore);

			var labelStatus = new Label();
			labelStatus.SetBinding(Label.TextProperty, new Binding("StatusText"));
			labelStatus.FontFamily = (string)FindResource("RegularFont");
			labelStatus.SetBinding(Label.FontSizeProperty, new Binding("StatusFontSize"));
			labelStatus.TextColor = Color.FromHex("#DAA500");
			labelStatus.HorizontalOptions = LayoutOptions.Center;
			labelStatus.VerticalOptions = LayoutOptions.Center;
			labelStatus.SetBinding(IsVisibleProperty, new Binding("IsEnded"));
			scoreStack.Children.Add(labelStatus);
			matchesGrid.Children.Add(scoreStack);

			var tapArea = new Grid();
			tapArea.SetValue(Grid.ColumnSpanProperty, 5);
			var tapRecognizer = new TapGestureRecognizer();
			tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ExpandCommand"));
			tapArea.GestureRecognizers.Add(tapRecognizer);
			matchesGrid.Children.Add(tapArea);

			matchesList.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85, GridUnitType.Star) });
			matchesList.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
			matchesList.SetValue(Grid.RowProperty, 1);
			matchesList.SetValue(Grid.ColumnSpanProperty, 5);
			matchesList.Opacity = 0;
			matchesList.BackgroundColor = Color.FromHex("#2A2D56");

			homeList.SetValue(Grid.ColumnSpanProperty, 2);
			homeList.SetBinding(RepeatableStack.ItemsSourceProperty, new Binding("MatchesDetails"));
			homeList.Spacing = 0;
			homeList.Margin = (Thickness)ProvideValue(new ThicknessExtension { Parameter = new Thickness(0, 0, 2, 0) });
			homeList.ItemTemplate = (DataTemplate)FindResource("MatchDetail");
			matchesList.Children.Add(homeList);
			matchesGrid.Children.Add(matchesList);

			Children.Add(matchesGrid);
		}

		private object FindResource(string key)
		{
			// The card's own resources are checked first, then the application's.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		private static object ProvideValue(IMarkupExtension extension)
		{
			// No service provider is passed.
			return extension.ProvideValue(null);
		}
	}
}
