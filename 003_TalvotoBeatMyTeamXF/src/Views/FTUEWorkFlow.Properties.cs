/*
 * Declares the bindable properties of a first-run workflow view, with read-only keys beside them.
 * It exposes the active screen index and the active favourite id by forwarding to shared Default
 * editors rather than keeping per-view fields.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class FTUEWorkFlow : ContentView
    {

        public static readonly BindableProperty IsFadedProperty;
        public static readonly BindableProperty FirstFlowActiveProperty;
        public static readonly BindableProperty SecondFlowActiveProperty;
        public static readonly BindableProperty ThirdFlowActiveProperty;
        public static readonly BindableProperty NextCommandProperty;

        /// <summary>
        /// Each key pairs with a property above, and holding the key is what allows a read-only
        /// bindable property to be set.
        /// </summary>
        public static readonly BindablePropertyKey IsFadedPropertyKey;
        public static readonly BindablePropertyKey FirstFlowPropertyKey;
        public static readonly BindablePropertyKey SecondFlowPropertyKey;
        public static readonly BindablePropertyKey ThirdFlowPropertyKey;
        public static readonly BindablePropertyKey NextCommandPropertyKey;

        public PreferenceEditor<ushort> ActiveFtueScreen => FTUEScreenIndex.Default;

        /// <summary>
        /// Both accessors pass the nullable id straight to the shared editor's Value, so null is
        /// forwarded as is.
        /// </summary>
        public Guid? ActiveFavourite
        {
            get => FTUEFavouriteIdIndex.Default.Value;
            set => FTUEFavouriteIdIndex.Default.Value = value;
        }
    }
}
