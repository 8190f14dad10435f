/*
 * xUnit tests pin down the rules the screens rest on. AppRulesTests calls pure helpers and
 * extension methods with fixed inputs and compares their results. LoginProviderRulesTests differs:
 * it edits the shared App.ConfigurationSettings, builds a LoginBindingModel from them and then
 * puts them back. xUnit runs the tests of one class one after another, so the two login tests
 * never see each other's settings.
 */
using System.Collections.Generic;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// The app's own rules that the screens rest on: prize categories, league badges, promotion
    /// requirements, the string table and number formatting.
    /// </summary>
    public class AppRulesTests
    {
        /// <summary>
        /// (PrizeType)999 is not a named member of the enum, so this row checks that an unlisted
        /// number falls back to Unknown instead of throwing.
        /// </summary>
        [Theory]
        [InlineData(PrizeType.Hc, PrizeTypeCategory.Currency)]
        [InlineData(PrizeType.Gp, PrizeTypeCategory.GP)]
        [InlineData(PrizeType.TenGoalPack, PrizeTypeCategory.Pack)]
        [InlineData(PrizeType.FansSupportLargeBooster, PrizeTypeCategory.Booster)]
        [InlineData(PrizeType.PlayerCard, PrizeTypeCategory.PlayerCard)]
        [InlineData(PrizeType.CollectiblePlayerCard, PrizeTypeCategory.Collectible)]
        [InlineData((PrizeType)999, PrizeTypeCategory.Unknown)]
        public void PrizeCategory_GroupsEachPrizeType(PrizeType prizeType, PrizeTypeCategory category)
        {
            Assert.Equal(category, prizeType.GetCategory());
        }

        [Fact]
        public void DivisionBadge_TakesItsLevelFromTheDivisionNameAndShowsItInRomanNumerals()
        {
            // Gold2 gives the level "2". The name shows it as "Gold II", the image name pads it to
            // "02", and the shadow image name carries no level.
            var division = new DivisionConverter().Get(LeagueLevel.Gold, DivisionLevel.Gold2);

            Assert.Equal("2", division.Level);
            Assert.Equal("Gold II", division.Name);
            Assert.Equal("league_gold02", division.Image);
            Assert.Equal("gold_logo", division.ImageShadow);
        }

        [Fact]
        public void DivisionBadge_OfALeagueWithoutDivisionsHasNoLevel()
        {
            // Elite is paired with DivisionLevel.ONE, yet no level is derived, and neither the
            // name nor the image carries a number.
            var division = new DivisionConverter().Get(LeagueLevel.Elite, DivisionLevel.ONE);

            Assert.Null(division.Level);
            Assert.Equal("Elite", division.Name);
            Assert.Equal("league_elite", division.Image);
        }

        [Fact]
        public void PromotionRequirement_CountsGoalsInLowDivisionsAndMedalsFromDivisionSevenOn()
        {
            // Division 2 needs two goals and division 7 needs one medal, which checks that the
            // kind of requirement switches as well as the count.
            var low = PromotedRequirements.Get(2);
            var high = PromotedRequirements.Get(7);

            Assert.Equal((PrometedType.Goal, 2), (low.PrometedType, low.RequiredCount));
            Assert.Equal((PrometedType.Medal, 1), (high.PrometedType, high.RequiredCount));
            // Division 1 has no requirement at all, so callers must handle a null result.
            Assert.Null(PromotedRequirements.Get(1));
        }

        [Fact]
        public void Translation_IsReadFromTheEmbeddedStringTable()
        {
            // This depends on the content of the embedded table: the key "UI_Max" must be there
            // with the text "Max".
            Assert.Equal("Max", Translations.Get("UI_Max"));
        }

        [Fact]
        public void Translation_OfAKeyWithoutTextIsTheKey()
        {
            // A key that has no entry comes back unchanged, so the screens show the key itself. An
            // empty key gives null rather than an echo.
            Assert.Equal("JOIN NEW TRAINING", Translations.Get("JOIN NEW TRAINING"));
            Assert.Null(Translations.Get(""));
        }

        [Fact]
        public void FormattedNumber_AbbreviatesThousandsAndMillions()
        {
            // 999 stays as it is, while 1500 and 2500000 become one decimal place plus K or M.
            Assert.Equal("999", 999d.ToFormattedString());
            Assert.Equal("1.5K", 1500d.ToFormattedString());
            Assert.Equal("2.5M", 2500000d.ToFormattedString());
        }
    }

    /// <summary>
    /// The login screen's buttons follow the settings the app reads from its embedded
    /// appsettings.json. Each test changes those shared settings and puts them back.
    /// </summary>
    public class LoginProviderRulesTests
    {
        [Fact]
        public void LoginButtons_AreTheProvidersTheSettingsList()
        {
            // With the GooglePlay store, the buttons follow the listed providers exactly: Facebook
            // and Guest are on, and the rest are off.
            var model = WithSettings("GooglePlay", new List<LoginProvider> { LoginProvider.Facebook, LoginProvider.Guest }, () => new LoginBindingModel());

            Assert.True(model.FacebookLoginEnabled);
            Assert.True(model.GuestLoginEnabled);
            Assert.False(model.UsernamePasswordLoginEnabled);
            Assert.False(model.GoogleLoginEnabled);
            Assert.False(model.GooglePlayLoginEnabled);
        }

        [Fact]
        public void LoginButtons_OfTheCafeBazaarStoreAreOnlyStoreAndGuestSignIn()
        {
            // With the "cafebazaar" store, the provider list is overridden. All three listed
            // providers are off, and the store and guest buttons are on even though neither is
            // listed.
            var model = WithSettings("cafebazaar", new List<LoginProvider> { LoginProvider.UsernamePassword, LoginProvider.Google, LoginProvider.Facebook }, () => new LoginBindingModel());

            Assert.True(model.GooglePlayLoginEnabled);
            Assert.True(model.GuestLoginEnabled);
            Assert.False(model.UsernamePasswordLoginEnabled);
            Assert.False(model.GoogleLoginEnabled);
            Assert.False(model.FacebookLoginEnabled);
        }

        /// <summary>
        /// Sets the store and the provider list, runs create while they are in force, and restores
        /// both in finally, even if create throws. The asserts run after the old values are back,
        /// so they check what the model took in while it was being built.
        /// </summary>
        private static T WithSettings<T>(string store, List<LoginProvider> providers, System.Func<T> create)
        {
            var service = App.ConfigurationSettings.BeatMyTeamService;
            // This keeps the old list reference, not a copy. That is enough because the tests
            // assign a new list instead of changing the old one.
            var (oldStore, oldProviders) = (service.ProviderType, service.LoginProviders);
            service.ProviderType = store;
            service.LoginProviders = providers;
            try
            {
                return create();
            }
            finally
            {
                (service.ProviderType, service.LoginProviders) = (oldStore, oldProviders);
            }
        }
    }
}
