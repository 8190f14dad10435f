/*
 * Shows one entry of a contest event log as a reusable view: an icon plus a caption, with an
 * optional score line or player line. Assigning the bindable Type property is the only input; its
 * change callback rewrites the caption text and icon, and for match, goal, substitution and card
 * events it also rearranges the caption and reveals a second label. All other content and the
 * starting layout come from the XAML part of the class.
 */
using System;
using Talvoto.BeatMyTeam.API.Enumerations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContestEvent : ContentView
    {
        /// <summary>
        /// The default is ContestStarted, and Xamarin.Forms runs the change callback only when the
        /// value actually changes. So setting ContestStarted on a new view does not run
        /// TypePropertyChanged; the caption and icon then stay as the XAML defines them.
        /// </summary>
        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(ContestEventType), typeof(ContestEvent), ContestEventType.ContestStarted,
                propertyChanged: TypePropertyChanged);

        /// <summary>
        /// Typed wrapper over TypeProperty, so bindings and code that set this property go through
        /// the same change callback.
        /// </summary>
        public ContestEventType Type
        {
            get => (ContestEventType) GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        public ContestEvent()
        {
            // Creates the named elements (labelName, imageIcon and the score and player labels)
            // that the change callback uses. The callback can't safely run before this call.
            InitializeComponent();
        }

        /// <summary>
        /// Each case sets only the elements it lists. Anything it leaves alone keeps its value from
        /// the XAML or from an earlier Type, and an enum value with no case changes nothing.
        /// </summary>
        private static void TypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The property was created with ContestEvent as its declaring type, so the bindable
            // object passed in is this view.
            var contestEvent = (ContestEvent) bindable;

            // Unboxes the new value. It is always a ContestEventType, because the property is
            // registered with that type.
            var type = (ContestEventType) newValue;

            switch (type)
            {
                // ContestFinished and ContestStarted only swap the text and icon and leave the
                // layout as it is.
                case ContestEventType.ContestFinished:
                    contestEvent.labelName.Text = "CONTEST FINISHED";
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_finish");
                    break;
                case ContestEventType.ContestStarted:
                    contestEvent.labelName.Text = "CONTEST STARTED";
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_clock");
                    break;
                // Like every case from here down, this puts labelName in row 0 with a span of 1
                // and aligns it to the row's end, before the extra label is shown.
                case ContestEventType.MatchFinished:
                    contestEvent.labelName.Text = "MATCH FINISHED";   
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_finish");
                    Grid.SetRow(contestEvent.labelName, 0);
                    Grid.SetRowSpan(contestEvent.labelName, 1);
                    contestEvent.labelName.VerticalOptions = LayoutOptions.End;
                    contestEvent.labelScoreEvent.IsVisible = true;
                    // The score labels are not shown or hidden here, so a dash appears between
                    // whatever those labels display.
                    contestEvent.labelLineBetweenScores.Text = "-";
                    break;
                // Shows "vs" in place of the scores: both score labels are hidden, leaving only
                // the separator in the score line.
                case ContestEventType.MatchStarted:
                    contestEvent.labelName.Text = "MATCH STARTED";
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_clock");
                    Grid.SetRow(contestEvent.labelName, 0);
                    Grid.SetRowSpan(contestEvent.labelName, 1);
                    contestEvent.labelName.VerticalOptions = LayoutOptions.End;
                    contestEvent.labelScoreEvent.IsVisible = true;
                    contestEvent.labelHomeTeamScore.IsVisible = false;
                    contestEvent.labelAwayTeamScore.IsVisible = false;
                    contestEvent.labelLineBetweenScores.Text = "vs";
                    break;
                // Goal, substitution and card events show labelPLayerEvent instead of the score
                // line. The three card cases share the "log_icon_cards" image, and only their
                // caption differs.
                case ContestEventType.Goal:
                    contestEvent.labelName.Text = "Goal!";
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_goals");
                    Grid.SetRow(contestEvent.labelName, 0);
                    Grid.SetRowSpan(contestEvent.labelName, 1);
                    contestEvent.labelName.VerticalOptions = LayoutOptions.End;
                    contestEvent.labelPLayerEvent.IsVisible = true;
                    break;
                case ContestEventType.PlayerIn:
                    contestEvent.labelName.Text = "SUBSTITUTION IN";
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_subin");
                    Grid.SetRow(contestEvent.labelName, 0);
                    Grid.SetRowSpan(contestEvent.labelName, 1);
                    contestEvent.labelName.VerticalOptions = LayoutOptions.End;
                    contestEvent.labelPLayerEvent.IsVisible = true;
                    break;
                case ContestEventType.PlayerOut:
                    contestEvent.labelName.Text = "SUBSTITUTION OUT";
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_subout");
                    Grid.SetRow(contestEvent.labelName, 0);
                    Grid.SetRowSpan(contestEvent.labelName, 1);
                    contestEvent.labelName.VerticalOptions = LayoutOptions.End;
                    contestEvent.labelPLayerEvent.IsVisible = true;
                    break;
                case ContestEventType.PlayerRedCard:
                    contestEvent.labelName.Text = "RED CARD";
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_cards");
                    Grid.SetRow(contestEvent.labelName, 0);
                    Grid.SetRowSpan(contestEvent.labelName, 1);
                    contestEvent.labelName.VerticalOptions = LayoutOptions.End;
                    contestEvent.labelPLayerEvent.IsVisible = true;
                    break;
                case ContestEventType.PlayerYellowCard:
                    contestEvent.labelName.Text = "YELLOW CARD";
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_cards");
                    Grid.SetRow(contestEvent.labelName, 0);
                    Grid.SetRowSpan(contestEvent.labelName, 1);
                    contestEvent.labelName.VerticalOptions = LayoutOptions.End;
                    contestEvent.labelPLayerEvent.IsVisible = true;
                    break;
                case ContestEventType.PlayerYellowToRedCard:
                    contestEvent.labelName.Text = "SECOND YELLOW CARD";
                    contestEvent.imageIcon.Source = ImageSource.FromFile("log_icon_cards");
                    Grid.SetRow(contestEvent.labelName, 0);
                    Grid.SetRowSpan(contestEvent.labelName, 1);
                    contestEvent.labelName.VerticalOptions = LayoutOptions.End;
                    contestEvent.labelPLayerEvent.IsVisible = true;
                    break;
            }
        }
    }
}
