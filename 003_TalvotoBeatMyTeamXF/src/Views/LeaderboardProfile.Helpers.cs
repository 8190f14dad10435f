// The view-model accessor and the read/write helpers that the bound MaxCards and MaxJoins properties
// (LeaderboardProfile.MaxBindings.cs) call, and the change notice that refreshes them when the profile arrives.
using System;
using System.ComponentModel;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class LeaderboardProfile : ContentView
    {
        private LeaderboardProfileViewModel Vm => BindingContext as LeaderboardProfileViewModel;

        /// <summary>
        /// Reads a count through the view model; no view model or no value is not a success.
        /// </summary>
        private static (bool IsSuccess, T Value) GetProp<T>(LeaderboardProfileViewModel vm, Func<LeaderboardProfileViewModel, T?> get) where T : struct
        {
            var value = vm == null ? null : get(vm);
            return (value.HasValue, value.GetValueOrDefault());
        }

        /// <summary>
        /// Writes through the view model when there is one; the text set on the view carries no
        /// count, so none is handed on.
        /// </summary>
        private static void SetProp(LeaderboardProfileViewModel vm, Action<LeaderboardProfileViewModel, int?> set)
        {
            if (vm?.Model != null)
                set(vm, null);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (Vm != null)
                Vm.Model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LeaderboardProfileBindingModel.Cards))
                OnPropertyChanged(nameof(MaxCards));
            else if (e.PropertyName == nameof(LeaderboardProfileBindingModel.Joins))
                OnPropertyChanged(nameof(MaxJoins));
        }
    }
}
