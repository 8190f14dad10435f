/*
 * Holds splash and main page state: a tip index with its description, a message model, music and
 * loading flags, a loading logo and the FTUE guide flag. Desc is filled from five translation keys
 * at field initialisation, which runs before the constructor body, so the constructor can show
 * Desc[0] at once and read IsMusic from a new UserProfileService.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MainPageBindingModel : BindingModelBase
    {
        public bool IsShop { get; internal set; }
        private int _Tip;
        public bool _IsMusic;
        public bool IsMusic { get => _IsMusic;set => SetProperty(ref _IsMusic, value); }

        public MessageModel MessageModel { get => messageModel; set => SetProperty(ref messageModel, value); }
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        public int Tip { get => _Tip; set => SetProperty(ref _Tip, value); }

        public bool FTUEGuideIsVisible { get => _FTUEGuideIsVisible; set => SetProperty(ref _FTUEGuideIsVisible, value); }
        public bool LoadingIsVisible { get => _LoadingIsVisible; set => SetProperty(ref _LoadingIsVisible, value); }
        public string _LoadingLogo;
        public string LoadingLogo { get => _LoadingLogo;set=>SetProperty(ref _LoadingLogo, value); }
        private bool _LoadingIsVisible;
        private bool _FTUEGuideIsVisible;
        private string _description;
        private MessageModel messageModel;

        /// <summary>
        /// Translations are looked up once per instance here, so a later language change does not
        /// refresh this list.
        /// </summary>
        public List<string> Desc = new List<string>()
        {
            Helpers.Translations.Get("Splash_Desc_1"),
            Helpers.Translations.Get("Splash_Desc_2"),
            Helpers.Translations.Get("Splash_Desc_3"),
            Helpers.Translations.Get("Splash_Desc_4"),
            Helpers.Translations.Get("Splash_Desc_5")
        };

        public MainPageBindingModel()
        {
            // Tip 0 pairs with Desc[0]; keeping Tip and Description in step afterwards is up to
            // whoever changes them.
            Tip = 0;
            Description = Desc[0];
            MessageModel = new MessageModel(null, null,false,true,null);
            IsMusic = new UserProfileService().CurrentSettings.IsMusic;
        }

    }
}
