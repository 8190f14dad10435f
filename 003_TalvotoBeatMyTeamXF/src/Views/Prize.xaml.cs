/*
 * Renders one prize card: a Grid whose Type property picks the background art, icon and caption
 * for a kind of prize, and whose Text property fills the quantity labels. Both are bindable
 * properties. Their change callbacks write straight into named child views that
 * InitializeComponent builds from the companion XAML. Booster-style kinds take their art and name
 * from InventoryBoosterBindingModel.GetRarity with a fixed BoosterType. Plain packs load image
 * files by name. A group of full-bleed packs stretches the background over two rows and hides the
 * icon and the caption strip.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Prize : Grid
    {
        /// <summary>
        /// Setting this is how the card's art changes, but the work happens in TypePropertyChanged
        /// and not in this setter, so a binding that calls SetValue directly restyles the card the
        /// same way.
        /// </summary>
        public PrizeType Type
        {
            get { return (PrizeType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }
        /// <summary>
        /// The default is the enum's zero value. Xamarin.Forms runs the change callback only when
        /// the new value differs from the stored one, so a card that stays at the default is never
        /// passed through the switch and shows whatever the XAML declares.
        /// </summary>
        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(
                propertyName: nameof(Type),
                returnType: typeof(PrizeType),
                declaringType: typeof(Prize),
                defaultValue: default(PrizeType),
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: TypePropertyChanged);

        /// <summary>
        /// Quantity shown on the card, as a string; TextPropertyChanged copies it into the labels.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// The default is null, and the callback fires only on a change, so the quantity labels
        /// keep their XAML text until Text is first set to a value other than null.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                propertyName: nameof(Text),
                returnType: typeof(string),
                declaringType: typeof(Prize),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: TextPropertyChanged);

        /// <summary>
        /// The property callbacks use the named views (backgroundImage, image, detail, gridBottom
        /// and the quantity labels). Those exist only after InitializeComponent, and no property
        /// can be set before the constructor finishes.
        /// </summary>
        public Prize()
        {
            InitializeComponent();
        }

        static void TypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The cast holds because the property is registered with declaringType Prize, so this
            // callback is only attached to Prize instances.
            var self = (Prize)bindable;
            // newValue arrives boxed as object and is unboxed to the enum to choose a case.
            var type = (PrizeType)newValue;
            // The row span, icon and caption strip are first restored to their single-row look;
            // each case then sets only the views it names, and the other views keep their current
            // values.
            Grid.SetRowSpan(self.backgroundImage, 1);
            self.image.IsVisible = true;
            self.gridBottom.IsVisible = true;
            switch (type)
            {
                case PrizeType.FreePack:
                    self.backgroundImage.Source = ImageSource.FromFile("freepack_bg");
                    break;
                case PrizeType.CoinPack:
                    self.backgroundImage.Source = ImageSource.FromFile("coinpack_bg");
                    self.image.Source = ImageSource.FromFile("coinpack3_bg");
                    // The caption comes from Helpers.Translations by key, so it follows the app's
                    // language rather than a fixed English word.
                    self.detail.Text = Helpers.Translations.Get("COINS");
                    break;
                case PrizeType.DiamondPack:
                    self.backgroundImage.Source = ImageSource.FromFile("diamondpack_bg");
                    self.image.Source = ImageSource.FromFile("diamondpack2_bg");
                    self.detail.Text = Helpers.Translations.Get("DIAMONDS");
                    break;
                case PrizeType.ScorePoints:
                    self.backgroundImage.Source = ImageSource.FromFile("gps_card");
                    self.detail.Text = Helpers.Translations.Get("GOAL POINTS");
                    break;
                case PrizeType.GoldSuperPack:
                    {
                        // GetRarity with a fixed BoosterType supplies the background, icon and
                        // name together, so this card matches how that booster looks elsewhere.
                        // The cases that follow repeat the pattern with a different BoosterType.
                        var rarity = InventoryBoosterBindingModel.GetRarity(BoosterType.GoldenSuperPack_3);
                        self.backgroundImage.Source = rarity.BackgroundImage;
                        self.image.Source = rarity.Image;
                        self.detail.Text = rarity.Name;
                    }
                    break;
                case PrizeType.SilverSuperPack:
                    {
                        var rarity = InventoryBoosterBindingModel.GetRarity(BoosterType.SilverSuperPack_1);
                        self.backgroundImage.Source = rarity.BackgroundImage;
                        self.image.Source = rarity.Image;
                        self.detail.Text = rarity.Name;
                    }
                    break;
                case PrizeType.BondzeSuperPack:
                    {
                        var rarity = InventoryBoosterBindingModel.GetRarity(BoosterType.BondzeSuperPack_6);
                        self.backgroundImage.Source = rarity.BackgroundImage;
                        self.image.Source = rarity.Image;
                        self.detail.Text = rarity.Name;
                    }
                    break;
                case PrizeType.SmallFanSurprisePack:
                    {
                        var rarity = InventoryBoosterBindingModel.GetRarity(BoosterType.SmallFanSurprisePack_11);
                        self.backgroundImage.Source = rarity.BackgroundImage;
                        self.image.Source = rarity.Image;
                        // The fan surprise packs take their art from the rarity entry but their
                        // caption from a translation key instead of rarity.Name.
                        self.detail.Text = Helpers.Translations.Get("Booster_FansSupportSmall_Title");
                    }
                    break;
                case PrizeType.MediumFanSurprisePack:
                    {
                        var rarity = InventoryBoosterBindingModel.GetRarity(BoosterType.MediumFanSurprisePack_12);
                        self.backgroundImage.Source = rarity.BackgroundImage;
                        self.image.Source = rarity.Image;
                        self.detail.Text = Helpers.Translations.Get("Booster_FansSupportMedium_Title");
                    }
                    break;
                case PrizeType.LargeFanSurprisePack:
                    {
                        var rarity = InventoryBoosterBindingModel.GetRarity(BoosterType.LargeFanSurprisePack_13);
                        self.backgroundImage.Source = rarity.BackgroundImage;
                        self.image.Source = rarity.Image;
                        self.detail.Text = Helpers.Translations.Get("Booster_FansSupportLarge_Title");
                    }
                    break;
                case PrizeType.WallOfFame:
                    {
                        var rarity = InventoryBoosterBindingModel.GetRarity(BoosterType.TopPack_2);
                        self.backgroundImage.Source = rarity.BackgroundImage;
                        self.image.Source = rarity.Image;
                        self.detail.Text = rarity.Name;
                    }
                    break;
                case PrizeType.StadiumPack:
                    {
                        var rarity = InventoryBoosterBindingModel.GetRarity(BoosterType.StadiumPack_7);
                        self.backgroundImage.Source = rarity.BackgroundImage;
                        self.image.Source = rarity.Image;
                        self.detail.Text = rarity.Name;
                    }
                    break; 
                case PrizeType.ChampionPack:
                    {
                        var rarity = InventoryBoosterBindingModel.GetRarity(BoosterType.ChampionPack_10);
                        self.backgroundImage.Source = rarity.BackgroundImage;
                        self.image.Source = rarity.Image;
                        self.detail.Text = rarity.Name;
                    }
                    break;
                case PrizeType.BeatPack:
                    // Full-bleed layout: the background covers both rows, and the icon and caption
                    // strip are hidden. The reset before the switch undoes this, so a later change
                    // to a kind such as CoinPack gets its icon and caption strip back.
                    Grid.SetRowSpan(self.backgroundImage, 2);
                    self.backgroundImage.Source = ImageSource.FromFile("beatpack_bg");
                    self.image.IsVisible = false;
                    self.gridBottom.IsVisible = false;
                    break;
                case PrizeType.TopPack:
                    Grid.SetRowSpan(self.backgroundImage, 2);
                    self.backgroundImage.Source = ImageSource.FromFile("toppack_bg");
                    self.image.IsVisible = false;
                    self.gridBottom.IsVisible = false;
                    break;
                case PrizeType.SuperPack:
                    Grid.SetRowSpan(self.backgroundImage, 2);
                    self.backgroundImage.Source = ImageSource.FromFile("superpack_bg");
                    self.image.IsVisible = false;
                    self.gridBottom.IsVisible = false;
                    break;
                case PrizeType.MegaPack:
                    Grid.SetRowSpan(self.backgroundImage, 2);
                    self.backgroundImage.Source = ImageSource.FromFile("megapack_bg");
                    self.image.IsVisible = false;
                    self.gridBottom.IsVisible = false;
                    break;
                case PrizeType.SteadyPack:
                    Grid.SetRowSpan(self.backgroundImage, 2);
                    self.backgroundImage.Source = ImageSource.FromFile("steadypack_bg");
                    self.image.IsVisible = false;
                    self.gridBottom.IsVisible = false;
                    break;
                case PrizeType.RescuePack:
                    Grid.SetRowSpan(self.backgroundImage, 2);
                    self.backgroundImage.Source = ImageSource.FromFile("rescuepack_bg");
                    self.image.IsVisible = false;
                    self.gridBottom.IsVisible = false;
                    break;
                case PrizeType.FanChosenPack:
                    Grid.SetRowSpan(self.backgroundImage, 2);
                    self.backgroundImage.Source = ImageSource.FromFile("tengoalpack_bg");
                    self.image.IsVisible = false;
                    self.gridBottom.IsVisible = false;
                    break;
                // Prize kinds not listed here keep the card's current art and caption.
                default:
                    break;
            }
        }

        /// <summary>
        /// The oldValue is not used. The same string goes into both quantityBack and quantityFront,
        /// so the two labels always match. String interpolation turns null into an empty string:
        /// Text = "250" shows 250 in both labels, and Text = null leaves both empty.
        /// </summary>
        static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var self = (Prize)bindable;
            self.quantityBack.Text = $"{newValue}";
            self.quantityFront.Text = $"{newValue}";
        }
    }
}
