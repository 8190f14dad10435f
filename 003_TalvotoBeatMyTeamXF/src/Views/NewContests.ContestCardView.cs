/*
 * Builds one contest card in code. The card is a Grid of five weighted rows and six weighted
 * columns holding a background, a framed image with a flag drawn over it, the competition and
 * start date/time text, a contest type label, an available-players counter, a tappable matches box
 * and an action button. All data-bound parts bind by property name, so the card shows data only
 * after it receives a BindingContext that has those properties. Sizes, margins and fonts come from
 * the project's markup extensions, called here with no service provider. Fonts, converters and
 * styles are looked up in this Grid's resources first and then in the application's.
 */
using System;
using AiForms.Layouts;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Talvoto.BeatMyTeam.Resources;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.ViewModels.Components.NewContest;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewContests : Grid
    {
		/// <summary>
		/// InitializeComponent loads the XAML half of this partial class, which may fill the
		/// Resources that FindResource checks before the application dictionary.
		/// </summary>
		public NewContests ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Returns a new, unattached Grid on each call, so repeated calls never share children.
		/// </summary>
		internal View CreateContestView ()
		{
			var root = new Grid ();
			// Star sizes are relative weights: the rows sum to 110, so row 0 gets 30/110 of the
			// card height and row 2 gets 10/110.
			root.SetValue (Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter ().ConvertFromInvariantString ("30*,30*,10*,25*,15*"));
			root.SetValue (Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter ().ConvertFromInvariantString ("20*,10*,20*,20*,5*,25*"));
			// The height comes from the same WidthExtension that sizes the image, flag and icon,
			// so the card's proportions stay tied to one unit.
			root.HeightRequest = WidthValue ("38");
			root.Padding = ThicknessValue (new Thickness (2, 2, 2, 0));

			var background = new CachedImage
			{
				Source = ImageFrom ("contestdetailbg"),
				Aspect = Aspect.Fill
			};
			// Spanning all five rows and six columns puts the background under the whole card, and
			// adding it first keeps it behind every later child, since a Grid draws children in
			// the order they are added.
			Grid.SetRowSpan (background, 5);
			Grid.SetColumnSpan (background, 6);
			root.Children.Add (background);

			// Scaling the bound image to 1.23 inside a frame that clips to its rounded bounds
			// crops the picture's edges to the frame's corner radius.
			var image = new CachedImage { Scale = 1.23 };
			image.SetBinding (CachedImage.SourceProperty, "Image");
			var imageFrame = new Frame
			{
				Padding = new Thickness (0),
				IsClippedToBounds = true,
				TranslationY = WidthValue ("-1"),
				WidthRequest = WidthValue ("11.5"),
				HeightRequest = WidthValue ("11.5"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				CornerRadius = FloatValue ("7"),
				Content = image
			};
			// The frame and the flag both sit in column 0 across rows 0 and 1; the flag is added
			// later, so it is drawn over the framed image.
			Grid.SetRowSpan (imageFrame, 2);
			root.Children.Add (imageFrame);

			var flag = new CachedImage
			{
				Source = ImageFrom ("flagouter"),
				WidthRequest = WidthValue ("15"),
				HeightRequest = WidthValue ("15"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRowSpan (flag, 2);
			root.Children.Add (flag);

			var competitionSpan = new Span
			{
				FontFamily = (string)FindResource ("MediumFont"),
				FontSize = FontSizeValue (FontSizeType.Medium),
				TextColor = Color.White
			};
			// The text runs through ToUpperConverter first and then through the area's
			// stringFormat; for example, Competition "Premier League" and CompetitionArea
			// "England" would show as "PREMIER LEAGUE (ENGLAND)".
			competitionSpan.SetBinding (Span.TextProperty, new Binding ("Competition", converter: (IValueConverter)FindResource ("ToUpperConverter")));
			var areaSpan = new Span
			{
				FontFamily = (string)FindResource ("MediumFont"),
				FontSize = FontSizeValue (FontSizeType.Medium),
				TextColor = Color.Gray
			};
			areaSpan.SetBinding (Span.TextProperty, new Binding ("CompetitionArea", converter: (IValueConverter)FindResource ("ToUpperConverter"), stringFormat: " ({0})"));
			var competitionText = new FormattedString ();
			competitionText.Spans.Add (competitionSpan);
			competitionText.Spans.Add (areaSpan);
			// TailTruncation cuts a long competition name at the end, because the label is limited
			// to columns 1 to 3 on a single line.
			var competitionLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.End,
				LineBreakMode = LineBreakMode.TailTruncation,
				FormattedText = competitionText
			};
			Grid.SetRow (competitionLabel, 0);
			Grid.SetColumn (competitionLabel, 1);
			Grid.SetColumnSpan (competitionLabel, 3);
			root.Children.Add (competitionLabel);

			// The highlight colour is shared by the date and time spans, so both parts of the
			// start line match.
			var highlightColor = Color.FromRgb (151, 255, 0);
			var dateSpan = new Span
			{
				FontFamily = (string)FindResource ("MediumFont"),
				FontSize = FontSizeValue (FontSizeType.Medium),
				TextColor = highlightColor
			};
			// The date and the time both bind to DateStart, each through its own converter, so one
			// source value fills both spans around the fixed-size separator.
			dateSpan.SetBinding (Span.TextProperty, new Binding ("DateStart", converter: (IValueConverter)FindResource ("ConsterHeaderDateTextConverter")));
			var separatorSpan = new Span
			{
				FontFamily = (string)FindResource ("SemiBoldFont"),
				FontSize = FixedFontSizeValue (12),
				Text = "  |  ",
				TextColor = Color.Gray
			};
			var timeSpan = new Span ();
			timeSpan.SetBinding (Span.TextProperty, new Binding ("DateStart", converter: (IValueConverter)FindResource ("ConsterHeaderTimeTextConverter")));
			Grid.SetColumn (timeSpan, 2);
			timeSpan.FontFamily = (string)FindResource ("MediumFont");
			timeSpan.FontSize = FontSizeValue (FontSizeType.Medium);
			timeSpan.TextColor = highlightColor;
			var startDateText = new FormattedString ();
			startDateText.Spans.Add (dateSpan);
			startDateText.Spans.Add (separatorSpan);
			startDateText.Spans.Add (timeSpan);
			var labelStartDate = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				FormattedText = startDateText
			};
			Grid.SetRow (labelStartDate, 1);
			Grid.SetColumn (labelStartDate, 1);
			Grid.SetColumnSpan (labelStartDate, 3);
			root.Children.Add (labelStartDate);

			var typeLabel = new Label
			{
				FontFamily = (string)FindResource ("SemiBoldFont"),
				FontSize = FontSizeValue (FontSizeType.Small),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				TranslationY = WidthValue ("2")
			};
			// The type label and the players layout share column 5 across rows 0 and 1; the label
			// is aligned to the top and the players layout is centred.
			Grid.SetRowSpan (typeLabel, 2);
			Grid.SetColumn (typeLabel, 5);
			typeLabel.SetBinding (Label.TextProperty, "SimpleContestTypeText");
			typeLabel.SetBinding (Label.TextColorProperty, "SimpleContestTypeTextColor");
			root.Children.Add (typeLabel);

			var playersLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRowSpan (playersLayout, 2);
			Grid.SetColumn (playersLayout, 5);
			// Visibility of the whole players layout depends on AvailablePlayers, passed through
			// the IsNullReverseConverter resource.
			playersLayout.SetBinding (IsVisibleProperty, new Binding ("AvailablePlayers", converter: (IValueConverter)FindResource ("IsNullReverseConverter")));
			var imageAvailablePlayers = new SvgCachedImage
			{
				Source = ImageFrom ("icon_available_players.svg"),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = WidthValue ("2.2")
			};
			Grid.SetColumn (imageAvailablePlayers, 1);
			playersLayout.Children.Add (imageAvailablePlayers);
			var labelAvailablePlayers = new Label
			{
				FontFamily = (string)FindResource ("MediumFont"),
				IsEnabled = false,
				FontSize = FixedFontSizeValue (15),
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			labelAvailablePlayers.SetBinding (Label.TextProperty, "AvailablePlayers");
			Grid.SetColumn (labelAvailablePlayers, 3);
			playersLayout.Children.Add (labelAvailablePlayers);
			root.Children.Add (playersLayout);

			// The matches box takes columns 0 to 2 of row 3 and has its own 15/85 column split,
			// with the count label in the wider column over a background that spans both.
			var matchesGrid = new CustomMrGrid ();
			matchesGrid.SetValue (Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter ().ConvertFromInvariantString ("15*,85*"));
			Grid.SetRow (matchesGrid, 3);
			Grid.SetColumnSpan (matchesGrid, 3);
			matchesGrid.SetValue (CustomMrGrid.IsTappedAnimationProperty, true);
			// Taps on the matches box run the MatchesTappedCommand from the binding context.
			matchesGrid.SetBinding (MR.Gestures.Grid.TappedCommandProperty, "MatchesTappedCommand");
			matchesGrid.Margin = ThicknessValue (new Thickness (5, 0, 0, 0));
			var matchesBackground = new CachedImage
			{
				Source = ImageFrom ("contest_mathes_bg"),
				Aspect = Aspect.Fill
			};
			Grid.SetColumnSpan (matchesBackground, 2);
			matchesGrid.Children.Add (matchesBackground);
			var matchesLabel = new Label ();
			Grid.SetColumn (matchesLabel, 1);
			matchesLabel.SetBinding (Label.TextProperty, "MatchCountText");
			matchesLabel.Style = (Style)FindResource ("MatchesTextStyle");
			matchesGrid.Children.Add (matchesLabel);
			root.Children.Add (matchesGrid);

			// The action button fills columns 3 to 5 of row 3; its text, background image and font
			// size are all bound, so the view model fully decides how it looks.
			var actionButton = new Controls.Button ();
			Grid.SetRow (actionButton, 3);
			Grid.SetColumn (actionButton, 3);
			Grid.SetColumnSpan (actionButton, 3);
			actionButton.Margin = ThicknessValue (new Thickness (0, 0, 5, 0));
			// IsClaimed drives the scale animation flag, while the tap animation is always set to
			// true.
			actionButton.SetBinding (CustomMrGrid.IsScaleAnimationProperty, "IsClaimed");
			actionButton.SetValue (Controls.Button.BackgroundImageAspectProperty, Aspect.Fill);
			actionButton.SetBinding (Controls.Button.TextProperty, "ButtonDynamicText");
			actionButton.SetValue (CustomMrGrid.IsTappedAnimationProperty, true);
			actionButton.SetBinding (Controls.Button.BackgroundImageProperty, "ButtonDynamicImage");
			actionButton.FontFamily = (string)FindResource ("BoldFont");
			actionButton.SetBinding (Controls.Button.FontSizeProperty, "ButtonDynamicTextFontSize");
			actionButton.SetValue (Controls.Button.TextColorProperty, Color.White);
			actionButton.SetBinding (MR.Gestures.Grid.TappedCommandProperty, "DynamicTappedCommand");
			root.Children.Add (actionButton);

			// Attaching a name scope to the root lets these four children be found by name within
			// this card.
			var nameScope = new NameScope ();
			NameScope.SetNameScope (root, nameScope);
			RegisterName (nameScope, "image", image);
			RegisterName (nameScope, "labelStartDate", labelStartDate);
			RegisterName (nameScope, "imageAvailablePlayers", imageAvailablePlayers);
			RegisterName (nameScope, "labelAvailablePlayers", labelAvailablePlayers);

			return root;
		}

		/// <summary>
		/// Checks the local dictionary first, so keys defined in this Grid's XAML override
		/// application-wide ones. A key that is missing from both falls through to the application
		/// dictionary's indexer, which throws KeyNotFoundException.
		/// </summary>
		object FindResource (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		/// <summary>
		/// Keeps a StyleId that is already set and fills it with the registered name only when it
		/// is empty.
		/// </summary>
		static void RegisterName (INameScope scope, string name, Element element)
		{
			scope.RegisterName (name, element);
			if (element.StyleId == null)
				element.StyleId = name;
		}

		static ImageSource ImageFrom (string source)
		{
			// Runs FFImageLoading's converter on the string, so a plain name resolves to an image
			// the same way a XAML attribute value would.
			return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString (source);
		}

		static double WidthValue (string parameter)
		{
			// Each helper creates a markup extension, sets its Parameter and calls ProvideValue
			// with a null service provider. The result is then cast to the type the caller
			// expects, and the cast throws if the extension returns a different type.
			return (double)new WidthExtension { Parameter = parameter }.ProvideValue (null);
		}

		static float FloatValue (string parameter)
		{
			// Same as WidthValue, but the result is cast to float, which CornerRadius expects.
			return (float)new FloatExtension { Parameter = parameter }.ProvideValue (null);
		}

		static Thickness ThicknessValue (Thickness parameter)
		{
			return (Thickness)new ThicknessExtension { Parameter = parameter }.ProvideValue (null);
		}

		static double FontSizeValue (FontSizeType parameter)
		{
			// Takes a FontSizeType category, whereas FixedFontSizeValue below takes a numeric
			// size.
			return (double)new FontSizeExtension { Parameter = parameter }.ProvideValue (null);
		}

		static double FixedFontSizeValue (double parameter)
		{
			return (double)new FixedFontSizeExtension { Parameter = parameter }.ProvideValue (null);
		}
	}
}
