/*
 * Holds the news list and the layout sizes for the news popup. Init computes header and bottom bar
 * heights and a popup margin from Converter.ToScreenHeight and ToScreenWidth, and the constructor
 * runs it once.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class NewsBindingModel : BindingModelBase
    {
        #region Fields
        private List<NewBindingModel> _news;
        private double _headerBarRowHeight;
        private double _bottomBarRowHeight;
        private Thickness _popupMargin;
        #endregion

        #region Properties
        /// <summary>
        /// This is a List, not an ObservableCollection, so adding or removing entries in place
        /// sends no notice. Only assigning a new list does.
        /// </summary>
        public List<NewBindingModel> News
        {
            get => _news;
            set => SetProperty(ref _news, value);
        }
        public double HeaderBarRowHeight
        {
            get => _headerBarRowHeight;
            set => SetProperty(ref _headerBarRowHeight, value);
        }
        public double BottomBarRowHeight
        {
            get => _bottomBarRowHeight;
            set => SetProperty(ref _bottomBarRowHeight, value);
        }
        public Thickness PopupMargin
        {
            get => _popupMargin;
            set => SetProperty(ref _popupMargin, value);
        }
        #endregion

        public NewsBindingModel()
        {
            Init();
        }

        /// <summary>
        /// Each call recomputes the three values from what Converter returns at that moment. The
        /// margin keeps left equal to right and top equal to bottom.
        /// </summary>
        public void Init()
        {
            HeaderBarRowHeight = Converter.ToScreenHeight(6.0);
            BottomBarRowHeight = Converter.ToScreenHeight(1.5);
            PopupMargin = new Thickness(Converter.ToScreenWidth(.7), Converter.ToScreenHeight(10.0), Converter.ToScreenWidth(.7), Converter.ToScreenHeight(10.0));
        }
    }
}
