using System;
using System.Collections.Generic;
using System.Globalization;

namespace Talvoto.BeatMyTeam.API.DTOs.Bundles
{
    #region Bundle Related

    /// <summary>
    /// Defines the type of the bundle, will define what already exists in the bundle
    /// </summary>
    public enum BundleType
    {
        /// <summary>
        /// Bundles that has various cards and prizes
        /// </summary>
        Prize = 1,
        /// <summary>
        /// Bundles for upgrading a players level
        /// </summary>
        PlayerUpgrade = 2,
        WeeklyDynamicPack = 3
    }

    /// <summary>
    /// Defines the type of the bundle group, will define the usage
    /// </summary>
    public enum BundleGroupType
    {
        /// <summary>
        /// For providing a starter prize
        /// </summary>
        StarterPrize = 1,
        /// <summary>
        /// For providing weekly prizes to all users
        /// </summary>
        WeeklyPrize = 2,
        /// <summary>
        /// For upgrading a permanent player to epic level, user was provided 1 permanent player for free. He can use this function to upgrade it
        /// </summary>
        EpicPlayerUpgrade = 3,
        /// <summary>
        /// For upgrading a player to legend level
        /// </summary>
        LegendPlayerUpgrade = 4,
        StartedBundle = 5,
        WeeklyBundle = 6,
        PlayerPack = 7,
        PlayerUpgrade = 8,
        PlayerUpgradeBundle = PlayerUpgrade,
        PlayerUpgradeFreeBundle = 9,
        Upgrade = 10,
        Bonus = 11,
        Offer = 12,
        Scout = 13
    }

    /// <summary>
    /// Defines the currency used for purchases
    /// </summary>
    public enum BundlePurchaseCurrency
    {
        /// <summary>
        /// The numbers match ShopDiamondPackPurchaseCurrency member for member.
        /// </summary>
        USD = 1,
        RUB = 2,
        BDT = 3,
        EUR = 4,
        IRR = 5
    }

    /// <summary>
    /// Defines the authentication provider
    /// </summary>
    public enum AuthProvider
    {
        Default = 1,
        Facebook = 2,
        MailRu = 3,
        BKash = 4,
        CafeBazaar = 5,
        GooglePlay = 6
    }

    /// <summary>
    /// Defines the status of the purchase
    /// </summary>
    public enum PurchaseStatus
    {
        Initiated = 1,
        Completed = 2,
        Failed = 3,
        Redeemed = 4
    }

    public class UserBundleGroupDto
    {
        public long Id { get; set; }

        public string UserId { get; set; }

        public long BundleGroupId { get; set; }

        public BundleGroupDto BundleGroup { get; set; }

        public DateTime? SeenDate { get; set; }

        public ICollection<UserBundleDto> UserBundles { get; set; }
    }

    #endregion

    namespace BundleContents
    {
        #region Player Upgrade Contents

        /// <summary>
        /// Represents all the properties of a player needed for necessary contents
        /// </summary>
        public class PlayerUpgradeContent
        {
            public long Id { get; set; }
            public string OptaId { get; set; }
            public string Name { get; set; }
            public bool IsCoach { get; set; }
            public string InventoryPerson { get; set; }
            /// <summary>
            /// PlayerLevel and CoreService.InventoryPersonLevel both run from 1 to 10, but they are
            /// separate types and need an explicit cast.
            /// </summary>
            public PlayerLevel UpgradeLevel { get; set; }
            public int UpgradeRequiredCoins { get; set; }
            public int UpgradeRequiredCopies { get; set; }
            public int UpgradeLevelMinGoalPoints { get; set; }
            public int UpgradeLevelMaxGoalPoints { get; set; }
            /// <summary>
            /// This is null for players. For a coach, goal points become a multiplier above 1, e.g.
            /// 25 gives 1.25 and 0 gives 1.0.
            /// </summary>
            public double? UpgradeLevelMinTeamMultiplier => !IsCoach ? (double?)null : 1 + 0.01 * UpgradeLevelMinGoalPoints;
            public double? UpgradeLevelMaxTeamMultiplier => !IsCoach ? (double?)null : 1 + 0.01 * UpgradeLevelMaxGoalPoints;
            /// <summary>
            /// Digits are grouped with commas under the invariant culture, e.g. 1234567 gives
            /// "1,234,567". The pattern has only # placeholders, so 0 gives an empty string and
            /// -1500 gives "-1,500".
            /// </summary>
            public string UpgradeRequiredCoinsFormattedString => UpgradeRequiredCoins.ToString("###,###,###,###", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Prize Contents

        /// <summary>
        /// Represents all the properties of a prize needed for necessary contents
        /// </summary>
        public class PrizeContent
        {
            public CoreService.PrizeType PrizeType { get; set; }
            public int Quantity { get; set; }
            /// <summary>
            /// Top, Super and Mega packs show as a count like "x3". Hc and Sc show grouped digits
            /// like "12,500", and 0 gives an empty string. Every other prize type, including
            /// FreePack and the boosters, gives an empty string.
            /// </summary>
            public string FormattedQuantity
            {
                get
                {
                    switch (PrizeType)
                    {
                        case CoreService.PrizeType.TopPack:
                        case CoreService.PrizeType.SuperPack:
                        case CoreService.PrizeType.MegaPack:
                            {
                                return $"x{Quantity}";
                            }
                        case CoreService.PrizeType.Hc:
                        case CoreService.PrizeType.Sc:
                            {
                                return Quantity.ToString("###,###,###,###", CultureInfo.InvariantCulture);
                            }

                        default:
                            return string.Empty;
                    }
                }
            }
        }

        #endregion
    }
}
