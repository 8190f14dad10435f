// Stand-in for the game's server: its game state, held in memory and seeded from seed.json beside
// the server. Users, inventories, missions, notifications, prizes and purchases live here; the
// contests live in State.Contests.cs. Every route takes the Sync lock around its work.
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.API.DTOs.CollectiblesService;
using Talvoto.BeatMyTeam.API.DTOs.CommonSettingsService;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.FeatureService;
using Talvoto.BeatMyTeam.API.DTOs.Friends;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Talvoto.BeatMyTeam.API.DTOs.ReleaseService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;

namespace Talvoto.BeatMyTeam.Server
{
    /// <summary>The shape of seed.json.</summary>
    public class Seed
    {
        /// <summary>Every date in the file is moved by (today, UTC midnight) - BaseDate when loaded.</summary>
        public DateTime BaseDate { get; set; }
        /// <summary>What a new user (guest or social sign-up) starts with.</summary>
        public User NewUser { get; set; }
        public List<User> Users { get; set; }
        public List<FriendsDto> Follows { get; set; }
        public List<CompetitionDto> Competitions { get; set; }
        public List<SeedTeam> Teams { get; set; }
        public List<SeedPerson> Persons { get; set; }
        public List<GameWeekDto> GameWeeks { get; set; }
        public List<Combination> Combinations { get; set; }
        public List<SeedMatch> Matches { get; set; }
        public List<SeedMatchEvent> MatchEvents { get; set; }
        public List<SeedEntry> ContestEntries { get; set; }
        public List<TrainingTemplate> Trainings { get; set; }
        public List<long> TrainingBots { get; set; }
        public ContestTypeRulesDto ContestRules { get; set; }
        public ContestTypeRulesDto TrainingRules { get; set; }
        public Dictionary<Medal, List<MedalPrizeDto>> MedalPrizes { get; set; }
        public int GpPerGoal { get; set; }
        public List<PackDto> Packs { get; set; }
        public List<long> PurchasablePackIds { get; set; }
        public Dictionary<PrizeType, long> PrizePacks { get; set; }
        public Dictionary<PrizeType, long> PrizeBoosters { get; set; }
        public List<BoosterDto> Boosters { get; set; }
        public List<UpgradeLevel> UpgradeLevels { get; set; }
        public List<MissionTemplate> Missions { get; set; }
        public int DailyMissionSkips { get; set; }
        public List<ShopCoinPackDto> CoinPacks { get; set; }
        public List<ShopDiamondPackDto> DiamondPacks { get; set; }
        public int ChangeFavoriteCompetitionAmount { get; set; }
        public List<BundleGroupDto> BundleGroups { get; set; }
        public List<NotificationDto> Notifications { get; set; }
        public List<CollectibleDto> Collectibles { get; set; }
        public List<AdDto> Ads { get; set; }
        public List<FeatureDto> Features { get; set; }
        public ReleaseDetailsDto Release { get; set; }
        public Dictionary<string, string> Configuration { get; set; }
        public CommonSettingsDto CommonSettings { get; set; }
        public CampaignsDto Campaign { get; set; }
        public List<AvatarDto> Avatars { get; set; }
        public List<LanguageDto> Languages { get; set; }
    }

    public class SeedTeam : TeamDto { public long CompetitionId { get; set; } }
    public class SeedPerson : PersonDto { public long TeamId { get; set; } }

    public class SeedMatch
    {
        public long Id { get; set; }
        public long CombinationId { get; set; }
        public long HomeTeamId { get; set; }
        public long AwayTeamId { get; set; }
        public MatchStatus Status { get; set; }
        public DateTime StartDate { get; set; }
        public int? Minute { get; set; }
        public string HomeTeamScore { get; set; }
        public string AwayTeamScore { get; set; }
    }

    public class SeedMatchEvent
    {
        public long MatchId { get; set; }
        public MatchEventType Type { get; set; }
        public int Minute { get; set; }
        public long PersonId { get; set; }
    }

    /// <summary>A seeded user's entry in a seeded combination.</summary>
    public class SeedEntry
    {
        public long UserId { get; set; }
        public long CombinationId { get; set; }
        public long ContestTypeId { get; set; }
        public List<long> PersonIds { get; set; }
        public int Value { get; set; }
        public int Goals { get; set; }
    }

    public class UpgradeLevel
    {
        public int Copies { get; set; }
        public int Coins { get; set; }
        public int MinGp { get; set; }
        public int MaxGp { get; set; }
    }

    public class MissionTemplate
    {
        public long Id { get; set; }
        public MissionObjectDto Mission { get; set; }
        public List<RewardObjectDto> Rewards { get; set; }
    }

    public class User
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ImageUrl { get; set; }
        public string Culture { get; set; } = "en";
        public long LanguageId { get; set; }
        public int Coins { get; set; }
        public int Diamonds { get; set; }
        public int GPs { get; set; }
        public int Goals { get; set; }
        public int GoldMedals { get; set; }
        public int SilverMedals { get; set; }
        public int BronzeMedals { get; set; }
        public int ContestWins { get; set; }
        public long DivisionId { get; set; }
        public LeagueLevel LeagueLevel { get; set; } = LeagueLevel.Rookie;
        public DivisionLevel DivisionLevel { get; set; } = DivisionLevel.Rookie;
        public FtueStatus FtueStatus { get; set; }
        public bool FtueCompleted { get; set; }
        public long? FavoriteCompetitionId { get; set; }
        /// <summary>Seed only: packs, boosters (id → copies) and persons the user starts with.</summary>
        public List<long> PackIds { get; set; } = new List<long>();
        public Dictionary<long, int> Boosters { get; set; } = new Dictionary<long, int>();
        public List<long> PersonIds { get; set; } = new List<long>();

        // Held at run time.
        public string AppUserId;
        public string GuestId;
        public string ExternalProvider;
        public string ExternalUserId;
        public string AppToken;
        public List<InventoryPersonDto> Inventory = new List<InventoryPersonDto>();
        public List<InventoryBoosterDto> BoosterInventory = new List<InventoryBoosterDto>();
        public List<InventoryPackDto> PackInventory = new List<InventoryPackDto>();
        public List<UserMission> Missions = new List<UserMission>();
        public DateTime SkipDay;
        public int SkipsUsed;
        public List<PrizeWinningResultDto> UnreportedMissionPrizes = new List<PrizeWinningResultDto>();
        public List<NotificationDto> Notifications = new List<NotificationDto>();
        public List<NotificationPreferenceDto> Preferences = new List<NotificationPreferenceDto>();
        public List<ReceivedCollectibleDto> ReceivedCollectibles = new List<ReceivedCollectibleDto>();
        public DateTime AdDay;
        public Dictionary<long, int> AdsUsed = new Dictionary<long, int>();
        public Dictionary<long, TrainingUse> Trainings = new Dictionary<long, TrainingUse>();
        public Dictionary<long, DateTime> BundleGroupsSeen = new Dictionary<long, DateTime>();
    }

    public class UserMission
    {
        public MissionDto Dto;
        public long TemplateId;
        public DateTime Day;
    }

    /// <summary>A real-money purchase begun by Initiate…Purchase and finished by Complete…Purchase.</summary>
    public class Purchase
    {
        public long Id;
        public long UserId;
        public long DiamondPackId;
        public long UserBundleId;
        public PurchaseStatus Status;
    }

    public class UserBundle
    {
        public long Id;
        public long UserId;
        public long UserBundleGroupId;
        public BundleGroupDto Group;
        public BundleGroupBundleDto GroupBundle;
        public PurchaseStatus? Status;
        /// <summary>The bundle's content for this user (a player upgrade names one of the user's cards).</summary>
        public string Content;
    }

    public class AdRequest
    {
        public long Id;
        public long UserId;
        public AdDto Ad;
        public string ExternalAdId;
        public long ReferenceId;
        public AdRequestStatus Status;
    }

    public partial class State
    {
        public readonly object Sync = new object();
        public HubMessages Hubs;
        public Seed Seed;
        public readonly Random Rng = new Random();

        public Dictionary<long, User> Users = new Dictionary<long, User>();
        public Dictionary<long, CompetitionDto> Competitions = new Dictionary<long, CompetitionDto>();
        public Dictionary<long, TeamDto> Teams = new Dictionary<long, TeamDto>();
        public Dictionary<long, long> TeamCompetition = new Dictionary<long, long>();
        public Dictionary<long, PersonDto> Persons = new Dictionary<long, PersonDto>();
        public Dictionary<long, long> PersonTeam = new Dictionary<long, long>();
        public List<FriendsDto> Follows = new List<FriendsDto>();
        public Dictionary<long, Purchase> Purchases = new Dictionary<long, Purchase>();
        public Dictionary<long, UserBundle> UserBundles = new Dictionary<long, UserBundle>();
        public Dictionary<long, AdRequest> AdRequests = new Dictionary<long, AdRequest>();
        /// <summary>Collectible instance id → user it is reserved for.</summary>
        public Dictionary<long, long> CollectibleReservations = new Dictionary<long, long>();
        public List<JObject> PushRegistrations = new List<JObject>();

        /// <summary>
        /// Receipts a store has issued. The server has no store to ask, so nothing in it adds one: a
        /// real-money purchase completes only for a receipt a test put here itself.
        /// </summary>
        public HashSet<string> StoreReceipts = new HashSet<string>();
        private readonly HashSet<string> _usedReceipts = new HashSet<string>();

        private long _nextId = 100000;
        public long NextId() => ++_nextId;

        public static DateTime Today => DateTime.UtcNow.Date;

        public static State Load(string seedPath)
        {
            var json = JObject.Parse(File.ReadAllText(seedPath));
            var shift = Today - json.Value<DateTime>("BaseDate");
            foreach (var value in json.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.Date).ToList())
                value.Value = ((DateTime)value.Value).Add(shift);

            var state = new State { Seed = json.ToObject<Seed>() };
            state.Setup();
            return state;
        }

        private static T Copy<T>(object value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        private void Setup()
        {
            foreach (var c in Seed.Competitions)
                Competitions[c.Id] = c;
            foreach (var t in Seed.Teams)
            {
                Teams[t.Id] = Copy<TeamDto>(t);
                TeamCompetition[t.Id] = t.CompetitionId;
            }
            foreach (var p in Seed.Persons)
            {
                var person = Copy<PersonDto>(p);
                person.Teams = new List<TeamDto> { Teams[p.TeamId] };
                person.Competitions = new List<CompetitionDto> { Competitions[TeamCompetition[p.TeamId]] };
                Persons[p.Id] = person;
                PersonTeam[p.Id] = p.TeamId;
            }
            foreach (var u in Seed.Users)
            {
                Users[u.Id] = u;
                Equip(u);
            }
            Follows.AddRange(Seed.Follows ?? new List<FriendsDto>());
            SetupContests();
        }

        /// <summary>Turns a new or seeded user's starting packs, boosters and persons into inventory.</summary>
        private void Equip(User u)
        {
            u.AppUserId ??= Guid.NewGuid().ToString();
            u.AppToken = Guid.NewGuid().ToString("N");
            foreach (var packId in u.PackIds)
                AddPack(u, packId);
            foreach (var booster in u.Boosters)
                AddBooster(u, booster.Key, booster.Value);
            foreach (var personId in u.PersonIds)
                AddPerson(u, Persons[personId]);
            foreach (var n in Seed.Notifications)
            {
                var copy = Copy<NotificationDto>(n);
                copy.NotificationId = NextId();
                copy.UserId = u.Id;
                u.Notifications.Add(copy);
            }
            u.Preferences = Enum.GetValues<NotificationType>().Distinct()
                .Select(t => new NotificationPreferenceDto { NotificationTypeId = t, State = true, PrefTypeId = (long)t, UserId = u.Id })
                .ToList();
        }

        public User NewUser()
        {
            var u = Copy<User>(Seed.NewUser);
            u.Id = NextId();
            u.Name ??= "Guest" + u.Id;
            Users[u.Id] = u;
            Equip(u);
            return u;
        }

        public User User(long id) => Users.TryGetValue(id, out var u) ? u : null;

        // ---- users -------------------------------------------------------------------------

        public int JoinCount(User u) => Requests.Values.Count(r => r.UserId == u.Id);

        public UserInfoDto UserInfo(User u)
        {
            var requirement = Seed.CommonSettings.PromotionRequirements?.FirstOrDefault(p => p.DivisionLevelId == (long)u.DivisionLevel);
            // The next division as the app shows it: its name, a space and its number ("Striker 5").
            var next = u.DivisionLevel < DivisionLevel.Pro ? Regex.Replace((u.DivisionLevel + 1).ToString(), @"(\d+)$", " $1") : null;
            var joins = JoinCount(u);
            return new UserInfoDto
            {
                Id = u.Id,
                FirstName = u.FirstName,
                LastName = u.LastName,
                Name = u.Name,
                ImageUrl = u.ImageUrl,
                Diamonds = u.Diamonds,
                Coins = u.Coins,
                DivisionId = u.DivisionId,
                LeagueLevel = u.LeagueLevel,
                DivisionLevel = u.DivisionLevel,
                FtueStatus = u.FtueStatus,
                FtueCompleted = u.FtueCompleted,
                NextPromotionGoalRequirement = requirement?.Goals,
                NextPromotionMedalRequirement = requirement?.Medals,
                NextDivisionLevel = next,
                UnclaimedWinnings = Requests.Values.Any(r => r.UserId == u.Id && Unclaimed(r)),
                FavoriteCompetitionId = u.FavoriteCompetitionId,
                IsCardBattleUnlocked = joins >= 10,
                TotalJoinedContestRequestAmount = joins
            };
        }

        public int Medals(User u) => u.GoldMedals + u.SilverMedals + u.BronzeMedals;

        public UserDetailsDto UserDetails(User u)
        {
            var joins = JoinCount(u);
            var picks = Requests.Values.Where(r => r.UserId == u.Id).Sum(r => r.Cards.Count);
            var scoring = Requests.Values.Where(r => r.UserId == u.Id).Sum(r => r.Cards.Count(c => c.Goals > 0));
            return new UserDetailsDto
            {
                Gp = u.GPs,
                TotalGoals = u.Goals,
                CurrentGoals = u.Goals,
                Wins = u.ContestWins,
                WinRatio = joins == 0 ? 0 : (double)u.ContestWins / joins,
                Picks = picks,
                Medals = Medals(u),
                GoldMedals = u.GoldMedals,
                SilverMedals = u.SilverMedals,
                BronzeMedals = u.BronzeMedals,
                PickRatio = picks == 0 ? 0 : (double)scoring / picks
            };
        }

        public UserProfileDetailsDto ProfileDetails(User u) => new UserProfileDetailsDto
        {
            FirstName = u.FirstName,
            LastName = u.LastName,
            Name = u.Name,
            ImageUrl = u.ImageUrl,
            DivisionLevel = u.DivisionLevel,
            LeagueLevel = u.LeagueLevel,
            Coins = u.Coins,
            Diamonds = u.Diamonds,
            GPs = u.GPs,
            Goals = u.Goals,
            Medals = Medals(u),
            BronzeMedals = u.BronzeMedals,
            SilverMedals = u.SilverMedals,
            GoldMedals = u.GoldMedals,
            ContestWins = u.ContestWins,
            CardBattleWins = 0,
            Rank = 1 + Users.Values.Count(o => o.GPs > u.GPs),
            PersonCards = u.Inventory.Count,
            ContestJoins = JoinCount(u),
            FavoriteCompetitionId = u.FavoriteCompetitionId
        };

        /// <summary>Takes coins and diamonds if the user has both amounts; tells the user's hub.</summary>
        public bool Spend(User u, int coins, int diamonds)
        {
            if (u.Coins < coins || u.Diamonds < diamonds)
                return false;
            u.Coins -= coins;
            u.Diamonds -= diamonds;
            if (coins != 0 || diamonds != 0)
                Hubs.GoldOrDiamondsChanged(u.Id);
            return true;
        }

        public void Earn(User u, int coins, int diamonds) => Spend(u, -coins, -diamonds);

        // ---- inventory -----------------------------------------------------------------------

        public PackDto Pack(long id) => Seed.Packs.FirstOrDefault(p => p.Id == id);
        public BoosterDto Booster(long id) => Seed.Boosters.FirstOrDefault(b => b.Id == id);

        public InventoryPackDto AddPack(User u, long packId)
        {
            var pack = Pack(packId);
            var item = new InventoryPackDto { Id = NextId(), Pack = pack };
            // A free pack opens after a wait, or at once for its unlock price.
            if (pack.Type == PackType.Free)
            {
                item.UnlockDate = DateTime.UtcNow.AddHours(4);
                item.UnlockCurrency = PackUnlockCurrency.Diamond;
                item.UnlockPrice = 10;
            }
            u.PackInventory.Add(item);
            return item;
        }

        public InventoryBoosterDto AddBooster(User u, long boosterId, int copies)
        {
            var item = u.BoosterInventory.FirstOrDefault(b => b.Booster.Id == boosterId);
            if (item == null)
            {
                item = new InventoryBoosterDto { Id = NextId(), Booster = Booster(boosterId) };
                u.BoosterInventory.Add(item);
            }
            item.Copies += copies;
            return item;
        }

        /// <summary>Adds a card: a new inventory person, or one more copy of the one held.</summary>
        public (InventoryPersonDto Item, bool IsNew) AddPerson(User u, PersonDto person)
        {
            var item = u.Inventory.FirstOrDefault(p => p.Person.Id == person.Id);
            var isNew = item == null;
            if (isNew)
            {
                item = new InventoryPersonDto { Id = NextId(), Person = person, Level = InventoryPersonLevel.Level1 };
                u.Inventory.Add(item);
            }
            else
            {
                item.Copies++;
            }
            RefreshUpgrade(item);
            return (item, isNew);
        }

        /// <summary>Sets what the next level costs: copies and coins from the seed's upgrade table.</summary>
        public void RefreshUpgrade(InventoryPersonDto item)
        {
            var next = NextLevel(item);
            item.IsUpgradable = next != null && item.Copies >= next.Copies;
            item.UpgradeCurrency = next == null ? null : InventoryPersonUpgradeCurrency.Coin;
            item.UpgradePrice = next?.Coins;
            item.UpgradeRequiredCopies = next?.Copies;
            item.UpgradeMinGoalPoints = next?.MinGp;
            item.UpgradeMaxGoalPoints = next?.MaxGp;
        }

        public UpgradeLevel NextLevel(InventoryPersonDto item)
        {
            var index = (int)item.Level - 1;
            return index < Seed.UpgradeLevels.Count ? Seed.UpgradeLevels[index] : null;
        }

        /// <summary>Raises a card one level for its coins and copies; null when it cannot be.</summary>
        public int? Upgrade(User u, InventoryPersonDto item)
        {
            var next = NextLevel(item);
            if (next == null || item.Copies < next.Copies || !Spend(u, next.Coins, 0))
                return null;
            item.Copies -= next.Copies;
            item.Level++;
            var earned = Rng.Next(next.MinGp, next.MaxGp + 1);
            item.GoalPoints += earned;
            RefreshUpgrade(item);
            Progress(u, MissionTypes.UpgradeCards, 1);
            return earned;
        }

        /// <summary>Coins needed to raise each given card as far as its copies allow.</summary>
        public int UpgradeToMaxCost(User u, IEnumerable<long> inventoryPersonIds)
        {
            var cost = 0;
            foreach (var item in u.Inventory.Where(p => inventoryPersonIds.Contains(p.Id)))
            {
                var copies = item.Copies;
                for (var level = (int)item.Level - 1; level < Seed.UpgradeLevels.Count && copies >= Seed.UpgradeLevels[level].Copies; level++)
                {
                    copies -= Seed.UpgradeLevels[level].Copies;
                    cost += Seed.UpgradeLevels[level].Coins;
                }
            }
            return cost;
        }

        /// <summary>
        /// Draws a pack's cards: persons from the pool (guaranteed rarities first), coins and
        /// diamonds, and puts them in the user's inventory.
        /// </summary>
        public List<CardDto> OpenPack(User u, PackDto pack, IEnumerable<PersonDto> pool)
        {
            var cards = new List<CardDto>();
            var candidates = pool.Where(p => p.Type == PersonType.Player || p.Type == PersonType.Coach).ToList();
            if (candidates.Count == 0)
                candidates = Persons.Values.ToList();
            var drawn = new List<PersonDto>();
            void Draw(int count, Func<PersonDto, bool> filter)
            {
                var from = candidates.Where(filter).ToList();
                for (var i = 0; i < count && from.Count > 0; i++)
                    drawn.Add(from[Rng.Next(from.Count)]);
            }
            Draw(pack.GuaranteedEpicCards, p => p.Rarity == PersonRarity.Epic);
            Draw(pack.GuaranteedLegendCards, p => p.Rarity == PersonRarity.Legend);
            Draw(pack.GuaranteedTopCards, p => p.Rarity == PersonRarity.Top);
            Draw(pack.GuaranteedRareCards, p => p.Rarity == PersonRarity.Rare);
            Draw(pack.PersonsCards - drawn.Count, p => true);

            foreach (var person in drawn)
            {
                var (item, isNew) = AddPerson(u, person);
                cards.Add(new CardDto { Type = CardDto.CardType.Person, Quantity = 1, Person = person, InventoryPersonDetails = item, IsNew = isNew });
            }
            var coins = pack.MaxCoins > 0 ? Rng.Next(pack.MinCoins, pack.MaxCoins + 1) : 0;
            var diamonds = pack.MaxDiamonds > 0 ? Rng.Next(pack.MinDiamonds, pack.MaxDiamonds + 1) : 0;
            if (coins > 0)
                cards.Add(new CardDto { Type = CardDto.CardType.Coin, Quantity = coins });
            if (diamonds > 0)
                cards.Add(new CardDto { Type = CardDto.CardType.Diamond, Quantity = diamonds });
            Earn(u, coins, diamonds);

            Progress(u, MissionTypes.OpenPacks, 1);
            Progress(u, MissionTypes.CollectCards, drawn.Count);
            return cards;
        }

        /// <summary>Persons of a competition, or of the user's favourite one, or all.</summary>
        public IEnumerable<PersonDto> PersonsOf(long? competitionId) =>
            competitionId.HasValue && Competitions.ContainsKey(competitionId.Value)
                ? Persons.Values.Where(p => TeamCompetition[PersonTeam[p.Id]] == competitionId.Value)
                : Persons.Values;

        // ---- prizes --------------------------------------------------------------------------

        /// <summary>
        /// Hands a prize over: currency, goal points, a pack, a booster, a player card or a
        /// collectible. Each result's PackId is the id of the inventory item it made.
        /// </summary>
        public List<PrizeWinningResultDto> Grant(User u, PrizeType type, int amount, string data = null)
        {
            var results = new List<PrizeWinningResultDto>();
            void Result(long id) => results.Add(new PrizeWinningResultDto
            {
                PackId = id,
                PrizeType = new PrizeTypeModel { PrizeType = type, Amount = amount },
                Quantity = amount
            });

            switch (type.GetCategory())
            {
                case PrizeTypeCategory.Currency:
                    if (type == PrizeType.Hc)
                        Earn(u, 0, amount);
                    else
                        Earn(u, amount, 0);
                    Result(0);
                    break;
                case PrizeTypeCategory.GP:
                    u.GPs += amount;
                    Result(0);
                    break;
                case PrizeTypeCategory.Pack:
                    if (Seed.PrizePacks.TryGetValue(type, out var packId))
                        for (var i = 0; i < Math.Max(1, amount); i++)
                            Result(AddPack(u, packId).Id);
                    break;
                case PrizeTypeCategory.Booster:
                    if (Seed.PrizeBoosters.TryGetValue(type, out var boosterId))
                        Result(AddBooster(u, boosterId, Math.Max(1, amount)).Id);
                    break;
                case PrizeTypeCategory.PlayerCard:
                    var person = long.TryParse(data, out var personId) && Persons.TryGetValue(personId, out var p)
                        ? p
                        : Persons.Values.ElementAt(Rng.Next(Persons.Count));
                    Result(AddPerson(u, person).Item.Id);
                    break;
                case PrizeTypeCategory.Collectible:
                    var collectible = ActiveCollectible();
                    if (collectible != null)
                    {
                        collectible.Status = CollectibleStatus.Reserved;
                        CollectibleReservations[collectible.CollectibleInstanceId] = u.Id;
                        Result(collectible.CollectibleInstanceId);
                    }
                    break;
            }
            return results;
        }

        // ---- missions ------------------------------------------------------------------------

        private MissionDto MissionFrom(MissionTemplate template) => new MissionDto
        {
            Id = NextId(),
            Progress = 0,
            MissionGoal = template.Mission.Goal,
            State = MissionStates.Active,
            Mission = template.Mission,
            MissionRewards = template.Rewards.Select(r => new MissionRewardDto { Reward = r }).ToList()
        };

        /// <summary>
        /// The user's missions, each asked length topped up from the seed's templates to the asked
        /// number (the desired state); the answer holds every length the user has, as the app
        /// reloads one length and keeps the others from it. A claimed daily keeps its place until
        /// the day ends; other claimed or skipped missions make room for new ones.
        /// </summary>
        public List<MissionDto> ActiveMissions(User u, Dictionary<MissionLengths, int> desired)
        {
            u.Missions.RemoveAll(m => m.Dto.Mission.MissionLength == MissionLengths.Daily && m.Day != Today);
            bool Held(UserMission m) => m.Dto.State != MissionStates.Abondoned
                                        && (m.Dto.State != MissionStates.Claimed || m.Dto.Mission.MissionLength == MissionLengths.Daily);
            foreach (var (length, count) in desired)
            {
                var held = u.Missions.Where(m => m.Dto.Mission.MissionLength == length && Held(m)).ToList();
                var usedTemplates = u.Missions.Where(m => m.Dto.State != MissionStates.Abondoned || m.Day == Today).Select(m => m.TemplateId).ToHashSet();
                foreach (var template in Seed.Missions.Where(t => t.Mission.MissionLength == length && !usedTemplates.Contains(t.Id)))
                {
                    if (held.Count >= count)
                        break;
                    var mission = new UserMission { Dto = MissionFrom(template), TemplateId = template.Id, Day = Today };
                    u.Missions.Add(mission);
                    held.Add(mission);
                }
            }
            return u.Missions.Where(Held).Select(m => m.Dto).ToList();
        }

        /// <summary>Moves the user's active missions of this type on; tells the mission hub.</summary>
        public void Progress(User u, MissionTypes type, int amount)
        {
            if (amount <= 0)
                return;
            foreach (var mission in u.Missions.Where(m => m.Dto.State == MissionStates.Active && m.Dto.Mission.MissionType == type))
            {
                mission.Dto.Progress = Math.Min(mission.Dto.MissionGoal, mission.Dto.Progress + amount);
                if (mission.Dto.Progress >= mission.Dto.MissionGoal)
                    mission.Dto.State = MissionStates.Completed;
                Hubs.MissionChanged(u.Id, mission.Dto.Id, mission.Dto.Progress, (int)mission.Dto.State);
            }
        }

        public int SkipsLeft(User u) => Seed.DailyMissionSkips - (u.SkipDay == Today ? u.SkipsUsed : 0);

        /// <summary>Skips (state 3) an active mission while the day's allowance lasts, or claims (state 4) a completed one.</summary>
        public bool SetMissionState(User u, long userMissionId, MissionStates state)
        {
            var mission = u.Missions.FirstOrDefault(m => m.Dto.Id == userMissionId);
            if (mission == null)
                return false;
            if (state == MissionStates.Abondoned && mission.Dto.State == MissionStates.Active && SkipsLeft(u) > 0)
            {
                if (u.SkipDay != Today)
                {
                    u.SkipDay = Today;
                    u.SkipsUsed = 0;
                }
                u.SkipsUsed++;
                mission.Dto.State = MissionStates.Abondoned;
                return true;
            }
            if (state == MissionStates.Claimed && mission.Dto.State == MissionStates.Completed)
            {
                mission.Dto.State = MissionStates.Claimed;
                foreach (var reward in mission.Dto.MissionRewards.Select(r => r.Reward))
                    u.UnreportedMissionPrizes.AddRange(GrantReward(u, reward));
                Progress(u, MissionTypes.CompleteMission, 1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hands over a mission reward. The reward type is read by number, where 001 names two
        /// numbers for each kind (coins 0 or 7, diamonds 1 or 6, player card 3, collectible 5); booster
        /// and pack rewards (2, 4, 8, 9) name their prize type in the selector data.
        /// </summary>
        private List<PrizeWinningResultDto> GrantReward(User u, RewardObjectDto reward)
        {
            switch ((int)reward.RewardType)
            {
                case 0:
                case 7:
                    return Grant(u, PrizeType.Sc, reward.Quantity);
                case 1:
                case 6:
                    return Grant(u, PrizeType.Hc, reward.Quantity);
                case 3:
                    var person = Persons.Values.FirstOrDefault(p => p.ExternalId == reward.RewardSelectorData);
                    return Grant(u, PrizeType.PlayerCard, 1, person?.Id.ToString());
                case 5:
                    return Grant(u, PrizeType.CollectibleCard, 1);
                default:
                    return int.TryParse(reward.RewardSelectorData, out var prizeType)
                        ? Grant(u, (PrizeType)prizeType, reward.Quantity)
                        : new List<PrizeWinningResultDto>();
            }
        }

        // ---- notifications -------------------------------------------------------------------

        public void Notify(User u, NotificationType type, string content, long? contestId = null, List<PrizeWinningDto> prizes = null)
        {
            u.Notifications.Add(new NotificationDto
            {
                NotificationId = NextId(),
                NotificationTypeId = (long)type,
                UserId = u.Id,
                ContestId = contestId,
                Content = content,
                IsNew = true,
                CreatedDate = DateTime.UtcNow,
                Prizes = prizes ?? new List<PrizeWinningDto>()
            });
            NotificationsChanged(u);
        }

        public void NotificationsChanged(User u) => Hubs.NotificationsChanged(u.Id, u.Notifications.Count(n => n.IsNew));

        /// <summary>Marks a notification read and hands over its prizes, once.</summary>
        public bool MarkAsRead(long notificationId)
        {
            var u = Users.Values.FirstOrDefault(x => x.Notifications.Any(n => n.NotificationId == notificationId));
            var notification = u?.Notifications.First(n => n.NotificationId == notificationId);
            if (notification == null)
                return false;
            if (!notification.IsRead)
                foreach (var prize in notification.Prizes ?? new List<PrizeWinningDto>())
                    Grant(u, prize.PrizeType, prize.Amount, prize.PrizeData);
            notification.IsRead = true;
            notification.IsNew = false;
            NotificationsChanged(u);
            return true;
        }

        // ---- purchases -----------------------------------------------------------------------

        /// <summary>A store receipt is good once, and only if a store issued it (see StoreReceipts).</summary>
        public bool TakeReceipt(string receipt) =>
            !string.IsNullOrEmpty(receipt) && StoreReceipts.Contains(receipt) && _usedReceipts.Add(receipt);

        // ---- collectibles --------------------------------------------------------------------

        public CollectibleDto ActiveCollectible() =>
            Seed.Collectibles.FirstOrDefault(c => c.Status == CollectibleStatus.Available);
    }
}
