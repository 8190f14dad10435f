using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class JoinContest : Grid
    {
        #region PositionProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding PositionBinding => new Binding("Model.Position");
        #endregion PositionProperty

        #region CombinationStatusProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding CombinationStatusBinding => new Binding("Model.ContestBindingModel.CombinationStatus");
        #endregion CombinationStatusProperty

        #region DateStartProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding DateStartBinding => new Binding("Model.ContestBindingModel.DateStart");
        #endregion DateStartProperty

        #region StartTimeProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding StartTimeBinding => new Binding("Model.ContestBindingModel.StartTime");
        #endregion StartTimeProperty

        #region WinningsVisibleProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding WinningsVisibleBinding => new Binding("Model.WinningsVisible");
        #endregion WinningsVisibleProperty

        #region WinningsCommandProperty
        /// <summary>
        /// コマンドのバインディング
        /// </summary>
        private static Binding WinningsCommandBinding => new Binding("WinningsCommand");
        #endregion WinningsCommandProperty

        #region WinningsAnimationVisibleProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding WinningsAnimationVisibleBinding => new Binding("Model.WinningsAnimationVisible");
        #endregion WinningsAnimationVisibleProperty

        #region WinningsAnimationWinningsCommandProperty
        /// <summary>
        /// コマンドのバインディング
        /// </summary>
        private static Binding WinningsAnimationWinningsCommandBinding => new Binding("WinningsCommand");
        #endregion WinningsAnimationWinningsCommandProperty

        #region VirtualStartedProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding VirtualStartedBinding => new Binding("Model.VirtualStarted");

        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding FakeVirtualStartedBinding => new Binding("Model.VirtualStarted");
        #endregion VirtualStartedProperty

        #region ProgressProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding ProgressBinding => new Binding("Model.Progress");
        #endregion ProgressProperty

        #region GoalPointProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding GoalPointBinding => new Binding("Model.GoalPoint");
        #endregion GoalPointProperty

        #region DeckCharaterCommandProperty
        /// <summary>
        /// コマンドのバインディング
        /// </summary>
        private static Binding DeckPersonCommandBinding => new Binding("DeckPersonCommand");
        #endregion DeckCharaterCommandProperty

        #region PersonButtonTextProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding PersonButtonTextBinding => new Binding("Model.PersonButtonText");
        #endregion PersonButtonTextProperty

        #region ImagePathProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding ImagePathBinding => new Binding("Model.PersonButtonText");
        #endregion ImagePathProperty

        #region EditCostProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding EditCostBinding => new Binding("Model.EditCost");

        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding CostBinding => new Binding("Model.EditCost");

        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding DeckCostBinding => new Binding("Model.EditCost");
        #endregion EditCostProperty

        #region BoosterPointsProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding BoosterPointsBinding => new Binding("Model.BoosterPoints");
        #endregion BoosterPointsProperty
        #region DeckBoosterCommandProperty
        /// <summary>
        /// コマンドのバインディング
        /// </summary>
        private static Binding DeckBoosterCommandBinding => new Binding("DeckBoosterCommand");
        #endregion DeckBoosterCommandProperty
        #region BoosterButtonTextProperty
        /// <summary>
        /// プロパティのバインディング
        /// </summary>
        private static Binding BoosterButtonTextBinding => new Binding("Model.BoosterButtonText");
        #endregion BoosterButtonTextProperty
    }
}
