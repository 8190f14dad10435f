/*
 * A card for a pack-opening screen, sized from screen width, whose face is whatever view the
 * binding context exposes as "CardView". Animate fades it in, plays a flip sound, lifts it, turns
 * the question face edge-on, then turns the front layers in to face forward. Disable sets that
 * revealed state at once, without animating.
 */
using System;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpeningPackCard : Grid
    {
        public OpeningPackCard()
        {
            InitializeComponent();

            // Both sides use the same screen-width conversion, so the card keeps a 37:50 ratio on
            // any screen.
            WidthRequest = Converter.ToScreenWidth(37);
            HeightRequest = Converter.ToScreenWidth(50);

            frameCard.SetBinding(ContentView.ContentProperty, "CardView");
        }

        public async Task Disable()
        {
            RotationY = 0;
            imageGlow.Opacity = 1;
            frameCard.Opacity = 1;
            imageCardFrame.Opacity = 1;
            frameQuestion.Opacity = 0;
        }

        public async Task Animate()
        {
            this?.FadeTo(1, 250, Easing.SpringOut);
            DependencyService.Get<IAudio>().PlaySound(Sounds.CardFlip);
            await this.TranslateTo(0, -Converter.ToScreenWidth(70), 250);
            // -270 is edge-on, so the turn to -360 starts where the question face, turned to -90,
            // vanishes.
            imageGlow.RotationY = -270;
            frameCard.RotationY = -270;
            imageCardFrame.RotationY = -270;
            await frameQuestion.RotateYTo(-90, 250, Easing.SpringIn);
            frameQuestion?.FadeTo(0, 0);
            imageGlow?.FadeTo(1, 0);
            frameCard?.FadeTo(1, 0);
            imageCardFrame?.FadeTo(1, 0);
            imageGlow?.RotateYTo(-360, 250, Easing.SpringOut);
            frameCard?.RotateYTo(-360, 250, Easing.SpringOut);
            await imageCardFrame.RotateYTo(-360, 250, Easing.SpringOut);

            // 0 looks the same as -360 and resets rotation so a later Animate starts from the
            // usual values.
            imageGlow.RotationY = 0;
            frameCard.RotationY = 0;
            imageCardFrame.RotationY = 0;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Expects the bound content's first child to be a Frame wrapping a Grid, whose height
            // is matched to the card's.
            if (frameCard.Content is StackLayout)
                ((((frameCard.Content as StackLayout).Children[0] as Frame).Content as Grid)).HeightRequest = Converter.ToScreenWidth(50);
        }
    }
}
