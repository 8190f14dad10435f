/*
 * Builds a guide overlay in code: a dimming layer and two steps shown by view-model flags, where
 * each tap runs the same next-step command.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuideFlow : ContentView
    {
        private Frame firsFlow;
        private Grid firsFlow1;
        private CustomMrGrid IsJoinGuide2;

        public GuideFlow()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Children added later to the root grid draw above earlier ones, so the dimming layer sits
        /// underneath.
        /// </summary>
        private void InitializeComponent()
        {
            var fade = new BoxView { BackgroundColor = Color.FromRgba(0, 0, 0, 0.6) };
            fade.SetBinding(IsVisibleProperty, nameof(GuideFlowViewModel.IsFaded));

            firsFlow = new Frame { HasShadow = false, BackgroundColor = Color.Transparent };
            firsFlow.SetBinding(IsVisibleProperty, nameof(GuideFlowViewModel.FirstFlow));

            firsFlow1 = new Grid();
            firsFlow1.SetBinding(IsVisibleProperty, nameof(GuideFlowViewModel.FirstFlow));

            var firstNext = new ContentView();
            firstNext.SetBinding(IsVisibleProperty, nameof(GuideFlowViewModel.FirstFlow));
            var firstTap = new TapGestureRecognizer();
            firstTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(GuideFlowViewModel.NextFlowCommand));
            firstNext.GestureRecognizers.Add(firstTap);
            firsFlow1.Children.Add(firstNext);

            var secondFlow = new Frame { HasShadow = false, BackgroundColor = Color.Transparent };
            secondFlow.SetBinding(IsVisibleProperty, nameof(GuideFlowViewModel.SecondFlow));
            var secondTap = new TapGestureRecognizer();
            secondTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(GuideFlowViewModel.NextFlowCommand));
            secondFlow.GestureRecognizers.Add(secondTap);

            IsJoinGuide2 = new CustomMrGrid();
            IsJoinGuide2.SetBinding(IsVisibleProperty, nameof(GuideFlowViewModel.SecondFlow));

            var secondNext = new ContentView();
            secondNext.SetBinding(IsVisibleProperty, nameof(GuideFlowViewModel.SecondFlow));
            var joinTap = new TapGestureRecognizer();
            joinTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(GuideFlowViewModel.NextFlowCommand));
            secondNext.GestureRecognizers.Add(joinTap);
            IsJoinGuide2.Children.Add(secondNext);

            var root = new Grid();
            root.Children.Add(fade);
            root.Children.Add(firsFlow);
            root.Children.Add(firsFlow1);
            root.Children.Add(secondFlow);
            root.Children.Add(IsJoinGuide2);

            Content = root;
        }
    }
}
