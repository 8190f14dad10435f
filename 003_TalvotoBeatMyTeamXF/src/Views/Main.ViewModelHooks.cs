/*
 * Keeps two animations, missionAnim and medalAnim, in step with a MainViewModel. When a
 * MainViewModel becomes the binding context, OnBindingContextChanged moves each animation to the
 * progress stored in viewModel.Model and seeds the slider's indicator and current item.
 * SubscribeViewModel then replays the animations whenever IsMissions or IsAchievements changes.
 * Both paths read the same progress values from Model.
 */
using System;
using System.Linq;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Main : ContentView
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if(BindingContext is MainViewModel viewModel)
            {
                if (viewModel.IsMissions)
                {
                    // Missions shown: play to the fixed progress 4.
                    missionAnim?.PlayWithProgress(progress: 4);
                }
                else
                {
                    // Missions hidden: play only if a progress was stored, ending 4 past it; a
                    // stored 10 ends at 14, while 0 leaves the animation untouched.
                    if (viewModel.Model.MissionAnimationProgress > 0) missionAnim?.PlayWithProgress(end: viewModel.Model.MissionAnimationProgress + 4);
                }
                if (!viewModel.Model.IsJoinNextContest)
                {
                    // Takes the first static animation model's indicator, so AnimationModels needs
                    // at least one entry here.
                    viewModel.Model.Indicator = ViewModels.MainViewModel.AnimationModels[0].Indicator;
                    // The slider is empty until MainViewModel.Init fills it (the view is built
                    // before), and then no item is current yet.
                    viewModel.Model.CurrentItem = viewModel.Model.Indicator.ElementAtOrDefault(viewModel.Model.CurrentIndicatorIndex);
                }
                // The medal animation resumes from its stored start only while achievements are
                // hidden and some progress exists.
                if(!viewModel.Model.IsAchievements && viewModel.Model.AchievementAnimationProgress > 0)
                {
                    medalAnim?.PlayWithProgress(start: viewModel.Model.AchievementAnimationProgress);
                }
            }
        }

        // Called by the constructor (Main.xaml.cs) once the XAML is loaded.
        private void SubscribeViewModel()
        {
            // Subscribes only if a MainViewModel is already the binding context when this runs;
            // otherwise no handler is attached.
            if(BindingContext is MainViewModel vm)
            {
                // The handler is async, so the awaited plays finish after PropertyChanged has
                // returned to its raiser.
                vm.PropertyChanged += async (sender, e) => 
                {
                    switch (e.PropertyName)
                    {
                        case nameof(vm.IsMissions):

                            if (sender is MainViewModel mainViewModel)
                            {
                                // This path uses MissionEnd plus 4 as the play progress, not
                                // MissionAnimationProgress.
                                if (mainViewModel.Model.IsMissions == false  && mainViewModel.Model.MissionEnd > 0)
                                {
                                    await missionAnim.PlayWithProgress(progress: mainViewModel.Model.MissionEnd + 4);
                                }
                                else if (mainViewModel.Model.IsMissions == true)
                                {
                                    await missionAnim.PlayWithProgress(progress: 4);
                                }
                            }

                            break;

                        case nameof(vm.IsAchievements):

                            if (sender is MainViewModel mainViewModel2)
                            {
                                if (mainViewModel2.Model.IsAchievements == false && mainViewModel2.Model.AchievementAnimationProgress > 0)
                                {
                                    await medalAnim.PlayWithProgress(start: mainViewModel2.Model.AchievementAnimationProgress);
                                }
                                else if (mainViewModel2.Model.IsAchievements == true)
                                {
                                    // Mission progress is set back to 0 before playing to 4 when
                                    // achievements appear.
                                    missionAnim.Progress = 0;
                                    await missionAnim.PlayWithProgress(progress: 4);
                                }
                            }

                            break;

                        default: break;
                    }
                };
            }
        }
    }
}
