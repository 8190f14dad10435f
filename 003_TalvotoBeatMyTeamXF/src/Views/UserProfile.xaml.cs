/*
 * Builds the profile view in code, binding labels and images to paths under Model and taps to
 * commands on the view model that Prism attaches as binding context.
 */
using Talvoto.BeatMyTeam.XF.ViewModels;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserProfile : ContentView
	{
		private Frame copied;
		private Grid infoPanel;

		public UserProfile()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			// UserProfileViewModel, as a XAML root's AutowireViewModel would give it.
			ViewModelLocator.SetAutowireViewModel(this, true);

			var closeButton = new Label { Text = "X", HorizontalOptions = LayoutOptions.End };
			closeButton.GestureRecognizers.Add(CreateTap(nameof(UserProfileViewModel.CloseTappedCommand)));

			var avatar = new Image { WidthRequest = 96, HeightRequest = 96, HorizontalOptions = LayoutOptions.Center };
			avatar.SetBinding(Image.SourceProperty, "Model.UserImage");
			avatar.GestureRecognizers.Add(CreateTap(nameof(UserProfileViewModel.AvatarViewCommand)));

			var division = CreateValueLabel("Model.UserDivision");
			division.HorizontalOptions = LayoutOptions.Center;

			var follows = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
				Children =
				{
					CreateValueLabel("Model.Following"),
					CreateValueLabel("Model.Followers")
				}
			};

			var userName = CreateValueLabel("Model.UserName");
			userName.HorizontalOptions = LayoutOptions.Center;
			userName.GestureRecognizers.Add(CreateTap(nameof(UserProfileViewModel.ChangeNameCommand)));

			var userId = CreateValueLabel("Model.UserId");
			userId.HorizontalOptions = LayoutOptions.Center;
			userId.GestureRecognizers.Add(CreateTap(nameof(UserProfileViewModel.UserIdTappedCommand)));

			copied = new Frame
			{
				HorizontalOptions = LayoutOptions.Center,
				Content = new Label { Text = "Copied" }
			};
			copied.SetBinding(VisualElement.IsVisibleProperty, "Model.IsCopied");

			var competitionBackground = new Image { Aspect = Aspect.AspectFill, HeightRequest = 48 };
			competitionBackground.SetBinding(Image.SourceProperty, "Model.FavoriteCompetitionImage");

			var competitionIcon = new Image { WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.Center };
			competitionIcon.SetBinding(Image.SourceProperty, "Model.FavoriteCompetitionImage");

			var favoriteCompetition = new Grid
			{
				Children =
				{
					competitionBackground,
					competitionIcon
				}
			};
			favoriteCompetition.GestureRecognizers.Add(CreateTap(nameof(UserProfileViewModel.NavigateChangeFavCompetitionCommand)));

			var infoButton = new Label { Text = "i", HorizontalOptions = LayoutOptions.End };
			infoButton.GestureRecognizers.Add(CreateTap(nameof(UserProfileViewModel.ShowInfoCommand)));

			infoPanel = new Grid();
			infoPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			infoPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			infoPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			infoPanel.Children.Add(CreateValueLabel("Model.UserGPs"), 0, 0);
			infoPanel.Children.Add(CreateValueLabel("Model.UserGoals"), 1, 0);
			infoPanel.Children.Add(CreateValueLabel("Model.UserContestWins"), 2, 0);
			infoPanel.Children.Add(CreateValueLabel("Model.UserMedals"), 0, 1);
			infoPanel.Children.Add(CreateValueLabel("Model.UserRank"), 1, 1);
			infoPanel.Children.Add(CreateValueLabel("Model.UserBattleWins"), 2, 1);
			infoPanel.Children.Add(CreateValueLabel("Model.UserGoldMedals"), 0, 2);
			infoPanel.Children.Add(CreateValueLabel("Model.UserSilverMedals"), 1, 2);
			infoPanel.Children.Add(CreateValueLabel("Model.UserBronzeMedals"), 2, 2);

			Content = new StackLayout
			{
				Children =
				{
					closeButton,
					avatar,
					division,
					follows,
					userName,
					userId,
					copied,
					favoriteCompetition,
					infoButton,
					infoPanel
				}
			};
		}

		private static Label CreateValueLabel(string path)
		{
			var label = new Label { HorizontalTextAlignment = TextAlignment.Center };
			label.SetBinding(Label.TextProperty, path);
			return label;
		}

		private static TapGestureRecognizer CreateTap(string commandPath)
		{
			var tap = new TapGestureRecognizer();
			// Binding by name lets the command come from whichever view model is the current
			// context.
			tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
			return tap;
		}
	}
}
