/*
 * Pairs a person rarity with an active flag and exposes a translated label for that rarity.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class RarityBindingModel : BindingModelBase
    {
        #region Members

        private bool _IsActive;
        public bool IsActive
        {
            set => SetProperty(ref _IsActive, value);
            get => _IsActive;
        }

        private PersonRarity _Rarity;
        public PersonRarity Rarity
        {
            set => SetProperty(ref _Rarity, value);
            get => _Rarity;
        }

        /// <summary>
        /// Recomputed on every read. Interpolation turns the enum value into its name, and that
        /// name is the key passed to Translations.Get.
        /// </summary>
        public string RarityText => Translations.Get($"{Rarity}");
        #endregion
    }

}
