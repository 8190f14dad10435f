// Stand-in for the game's server: the routes under /coreapi (users, inventory, packs, boosters,
// joined combinations, decks, matches, notifications, bundles, game weeks and days, settings).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.API.DTOs.Bundles.BundleContents;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class CoreApi
    {
        public static void Map(WebApplication app, State s)
        {
            var g = app.MapGroup("/coreapi");

            // ---- settings, competitions, weeks and days ----
            g.MapGet("Campaigns", () => Api.Json(s.Seed.Campaign));
            g.MapGet("CommonSettings", () => Api.Json(s.Seed.CommonSettings));
            g.MapGet("Competitions", () => Api.Json(s.Competitions.Values.OrderBy(c => c.DisplayOrder)));
            g.MapGet("Competitions/InGame", () => { lock (s.Sync) return Api.Json(s.Competitions.Values.Where(c => s.TeamCompetition.ContainsValue(c.Id)).OrderBy(c => c.DisplayOrder)); });
            g.MapGet("Languages", () => Api.Json(s.Seed.Languages));
            g.MapGet("Avatars", () => Api.Json(s.Seed.Avatars));
            g.MapGet("GameWeeks/This", () => Api.Json(ThisWeek(s)));
            g.MapGet("GameWeeks/Next", () => Api.Json(s.Weeks.Where(w => w.StartDate > ThisWeek(s).StartDate).OrderBy(w => w.StartDate).FirstOrDefault()));
            g.MapGet("GameDays/GameWeek/{gameWeekId:long}", (long gameWeekId) => Api.Json(s.Days.Where(d => d.GameWeek.Id == gameWeekId)));
            g.MapGet("persons/opta/{optaId}", (string optaId) => Api.Json(s.Persons.Values.FirstOrDefault(p => p.ExternalId == optaId)));

            // ---- users ----
            g.MapGet("Users/{userId:long}", (long userId) => WithUser(s, userId, u => Api.Json(s.UserInfo(u))));
            g.MapGet("Users/UserInfo/{userId:long}", (long userId) => WithUser(s, userId, u => Api.Json(s.UserDetails(u))));
            g.MapGet("Users/{userId:long}/ProfileDetails", (long userId) => WithUser(s, userId, u => Api.Json(s.ProfileDetails(u))));
            g.MapPost("Users/SetName", (long userId, string name) => WithUser(s, userId, u =>
            {
                if (string.IsNullOrWhiteSpace(name))
                    return Api.Fail("empty name");
                u.Name = name.Trim();
                return Results.Ok();
            }));
            g.MapPost("Users/SetProfilePic", (long userId, string imageUrl) => WithUser(s, userId, u =>
            {
                u.ImageUrl = imageUrl;
                return Results.Ok();
            }));
            g.MapPost("Users/SetLanguage", (long userId, long languageId) => WithUser(s, userId, u =>
            {
                var language = s.Seed.Languages.FirstOrDefault(l => l.Id == languageId);
                if (language == null)
                    return Api.Fail("no such language");
                u.LanguageId = language.Id;
                u.Culture = language.Culture;
                return Results.Ok();
            }));
            g.MapPost("Users/SetFavoriteCompetition", (long userId, long favoriteCompetitionId) => WithUser(s, userId, u =>
            {
                if (!s.Competitions.ContainsKey(favoriteCompetitionId))
                    return Api.Fail("no such competition");
                u.FavoriteCompetitionId = favoriteCompetitionId;
                return Results.Ok();
            }));
            g.MapGet("Users/ChangeFavoriteCompetitionAmount", () => Api.Json(s.Seed.ChangeFavoriteCompetitionAmount));
            g.MapPost("Users/ChangeFavoriteCompetition", async (HttpRequest request) =>
            {
                var dto = await Api.Read<ChangeFavoriteCompetitionDto>(request);
                return WithUser(s, dto?.UserId, u =>
                {
                    if (!s.Competitions.ContainsKey(dto.FavoriteCompetitionId))
                        return Api.Fail("no such competition");
                    var paid = u.FavoriteCompetitionId == dto.FavoriteCompetitionId || s.Spend(u, 0, s.Seed.ChangeFavoriteCompetitionAmount);
                    if (paid)
                        u.FavoriteCompetitionId = dto.FavoriteCompetitionId;
                    return Api.Json(new ChangeFavoriteCompetitionResult
                    {
                        Status = paid ? ChangeFavoriteCompetitionStatus.Succeeded : ChangeFavoriteCompetitionStatus.NotEnoughFunds
                    });
                });
            });
            g.MapGet("Users/GetFtueContestTooltipStatus", (long userId) => WithUser(s, userId, u => Api.Json(u.FtueStatus)));
            // Each tooltip seen moves the first-time flow one step on, ending at Completed.
            g.MapPost("Users/UpdateFtueContestTooltipStatus", (long userId) => WithUser(s, userId, u =>
            {
                u.FtueStatus = u.FtueStatus switch
                {
                    FtueStatus.BuyContestPack => FtueStatus.AutoselectPlayers,
                    FtueStatus.AutoselectPlayers => FtueStatus.StartContest,
                    _ => FtueStatus.Completed
                };
                u.FtueCompleted = u.FtueStatus == FtueStatus.Completed;
                return Api.Json(u.FtueStatus);
            }));

            // ---- packs ----
            g.MapPost("Packs/OpenStarter", async (HttpRequest request) =>
            {
                var dto = await Api.Read<OpenPackDto>(request);
                return WithUser(s, dto?.UserId, u => OpenPack(s, u, u.PackInventory.FirstOrDefault(p => p.Pack.Type == PackType.Starter), dto));
            });
            g.MapPost("Packs/Open", async (HttpRequest request) =>
            {
                var dto = await Api.Read<OpenPackDto>(request);
                return WithUser(s, dto?.UserId, u => OpenPack(s, u, u.PackInventory.FirstOrDefault(p => p.Id == dto.InventoryPackId), dto));
            });
            g.MapPost("Packs/Buy", async (HttpRequest request) =>
            {
                var dto = await Api.Read<BuyPackDto>(request);
                return WithUser(s, dto?.UserId, u =>
                {
                    var pack = s.Seed.PurchasablePackIds.Contains(dto.PackId) ? s.Pack(dto.PackId) : null;
                    if (pack == null)
                        return Api.Fail("not for sale");
                    if (!s.Spend(u, 0, (int)(pack.PurchasePrice ?? 0)))
                        return Api.Json(new BuyPackResult { Status = BuyPackResult.BuyPackStatus.NotEnoughFunds, Cards = new List<CardDto>() });
                    var cards = s.OpenPack(u, pack, Pool(s, u, dto.CombinationId, dto.CompetitionId));
                    return Api.Json(new BuyPackResult { Status = BuyPackResult.BuyPackStatus.Succeeded, Cards = cards, PackId = pack.Id });
                });
            });

            // ---- boosters ----
            g.MapGet("Boosters", () => Api.Json(s.Seed.Boosters));
            g.MapGet("InventoryBoosters", (long userId) => WithUser(s, userId, u => Api.Json(u.BoosterInventory)));
            g.MapGet("InventoryBoosters/{id:long}", (long id) =>
            {
                lock (s.Sync)
                    return Api.Json(s.Users.Values.SelectMany(u => u.BoosterInventory).FirstOrDefault(b => b.Id == id));
            });
            g.MapPost("Boosters/Buy", async (HttpRequest request) =>
            {
                var dto = await Api.Read<BuyBoosterDto>(request);
                return WithUser(s, dto?.UserId, u =>
                {
                    var booster = s.Booster(dto.BoosterId);
                    if (booster?.PurchaseCurrency == null)
                        return Api.Fail("not for sale");
                    var quantity = Math.Max(1, dto.Quantity);
                    var price = (int)(booster.PurchasePrice ?? 0) * quantity;
                    var status = booster.PurchaseCurrency switch
                    {
                        BoosterPurchaseCurrency.Diamond => s.Spend(u, 0, price) ? BuyBoosterStatus.Succeeded : BuyBoosterStatus.NotEnoughDiamonds,
                        BoosterPurchaseCurrency.FansSupportSmallBooster => SpendBoosters(u, BoosterType.FansSupportSmall, price) ? BuyBoosterStatus.Succeeded : BuyBoosterStatus.NotEnoughFSS,
                        _ => SpendBoosters(u, BoosterType.FansSupportMedium, price) ? BuyBoosterStatus.Succeeded : BuyBoosterStatus.NotEnoughFSM
                    };
                    if (status == BuyBoosterStatus.Succeeded)
                        s.AddBooster(u, booster.Id, quantity);
                    return Api.Json(new BuyBoosterResult { Status = status });
                });
            });

            // ---- player cards ----
            g.MapGet("InventoryPersons", (long userId, int pageSize, int pageIndex, string ids) => WithUser(s, userId, u =>
            {
                var wanted = ids?.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToHashSet();
                return Api.Json(Api.Page(u.Inventory.Where(p => wanted == null || wanted.Contains(p.Id)), pageSize, pageIndex));
            }));
            g.MapGet("InventoryPersons/{id:long}", (long id) =>
            {
                lock (s.Sync)
                    return Api.Json(s.Users.Values.SelectMany(u => u.Inventory).FirstOrDefault(p => p.Id == id));
            });
            g.MapPost("InventoryPersons/Upgrade", async (HttpRequest request) =>
            {
                var dto = await Api.Read<UpgradeInventoryPersonDto>(request);
                return WithUser(s, dto?.UserId, u =>
                {
                    var item = u.Inventory.FirstOrDefault(p => p.Id == dto.InventoryPersonId);
                    if (item == null || !item.IsUpgradable)
                        return Api.Json(new UpgradeInventoryPersonResult { Status = UpgradeInventoryPersonStatus.NotUpgradable });
                    var earned = s.Upgrade(u, item);
                    return Api.Json(new UpgradeInventoryPersonResult
                    {
                        Status = earned.HasValue ? UpgradeInventoryPersonStatus.Succeeded : UpgradeInventoryPersonStatus.NotEnoughCoins,
                        GoalPointsEarned = earned
                    });
                });
            });
            g.MapPost("InventoryPersons/UpgradeAllToMax", async (HttpRequest request) =>
            {
                var dto = await Api.Read<UpgradeInventoryPersonsToMaxDto>(request);
                return WithUser(s, dto?.UserId, u =>
                {
                    var ids = dto.InventoryPersonIds ?? new List<long>();
                    if (s.UpgradeToMaxCost(u, ids) > u.Coins)
                        return Api.Json(new UpgradeInventoryPersonsToMaxResult { Status = UpgradeInventoryPersonsToMaxStatus.NotEnoughCoins });
                    var earned = 0;
                    foreach (var item in u.Inventory.Where(p => ids.Contains(p.Id)))
                        while (s.Upgrade(u, item) is int points)
                            earned += points;
                    return Api.Json(new UpgradeInventoryPersonsToMaxResult { Status = UpgradeInventoryPersonsToMaxStatus.Succeeded, GoalPointsEarned = earned });
                });
            });
            g.MapPost("InventoryPersons/UpgradeAllToMaxAmount", async (HttpRequest request) =>
            {
                var dto = await Api.Read<UpgradeInventoryPersonsToMaxDto>(request);
                return WithUser(s, dto?.UserId, u => Api.Json(s.UpgradeToMaxCost(u, dto.InventoryPersonIds ?? new List<long>())));
            });

            // ---- combinations and decks ----
            g.MapPost("Combinations/Join", (long userId, long combinationId) => WithUser(s, userId, u =>
                Api.Done(s.Join(u, combinationId, (long)ContestType.OneToTen, out var error) != null, error)));
            g.MapGet("Combinations/GameDay/{gameDayId:long}", (long gameDayId) =>
            {
                lock (s.Sync)
                    return Api.Json(s.Combinations.Values.Where(c => !c.IsTraining && s.DayOf(c.StartDate)?.Id == gameDayId).Select(s.CombinationDto).ToList());
            });
            g.MapGet("DeckPersons/Combination/{combinationId:long}", (long combinationId, long userId) => WithUser(s, userId, u =>
                Api.Json((s.RequestOf(u, combinationId)?.Cards ?? new List<DeckCard>()).Select(card => new DeckPersonDto
                {
                    Id = card.Id, InventoryPerson = u.Inventory.FirstOrDefault(p => p.Id == card.InventoryPersonId),
                    IsCaptain = card.Captain, Goals = card.Goals, Points = card.Gp
                }).ToList())));
            g.MapGet("DeckBoosters/Combination/{combinationId:long}", (long combinationId, long userId) => WithUser(s, userId, u =>
                Api.Json((s.RequestOf(u, combinationId)?.Boosters ?? new List<DeckBooster>()).Select(b => new DeckBoosterDto
                {
                    Id = b.Id, InventoryBooster = u.BoosterInventory.FirstOrDefault(i => i.Id == b.InventoryBoosterId)
                }).ToList())));
            g.MapPost("Combinations/SetDeckBoosters", async (HttpRequest request, long userId, long combinationId) =>
            {
                var ids = await Api.Read<long[]>(request) ?? Array.Empty<long>();
                return WithUser(s, userId, u =>
                {
                    var r = s.RequestOf(u, combinationId);
                    if (r == null || !s.CanEditDeck(r))
                        return Api.Fail("no deck to change");
                    s.SetDeckBoosters(u, r, ids);
                    return Results.Ok();
                });
            });
            g.MapPost("Combinations/SetDeckPersons", async (HttpRequest request, long userId, long combinationId, string captainInventoryPersonId) =>
            {
                var ids = await Api.Read<long[]>(request) ?? Array.Empty<long>();
                return WithUser(s, userId, u =>
                {
                    var r = s.RequestOf(u, combinationId);
                    if (r == null || !s.CanEditDeck(r))
                        return Api.Fail("no deck to change");
                    var captain = long.TryParse(captainInventoryPersonId, out var id) ? id : (long?)null;
                    var coach = u.Inventory.FirstOrDefault(p => ids.Contains(p.Id) && p.Person.Type == PersonType.Coach)?.Id;
                    s.SetDeckPersons(u, r, ids, captain, coach);
                    return Results.Ok();
                });
            });

            // ---- joined combinations ----
            foreach (var status in new[] { JoinedCombinationStatusesDto.Scheduled, JoinedCombinationStatusesDto.Started, JoinedCombinationStatusesDto.Ended, JoinedCombinationStatusesDto.EndedWithUnclaimedMedalPrizes })
                g.MapGet("JoinedCombinations/" + status, (long userId, int pageSize, int pageIndex) => WithUser(s, userId, u =>
                    Api.Json(Api.Page(s.JoinedWith(u, status), pageSize, pageIndex).Select(s.Joined).ToList())));
            g.MapGet("JoinedCombinations/AllWithStatusTypes", (long userId, int pageSize, int pageIndex) => WithUser(s, userId, u =>
                Api.Json(Enum.GetValues<JoinedCombinationStatusesDto>().ToDictionary(status => status,
                    status => Api.Page(s.JoinedWith(u, status), pageSize, pageIndex).Select(s.Joined).ToList()))));
            g.MapPost("JoinedCombinations/ClaimMedalPrizes", (long userId, long joinedCombinationId) => WithUser(s, userId, u =>
                Api.Json(s.ClaimMedalPrizes(u, joinedCombinationId))));

            // ---- matches ----
            g.MapGet("Matches/Combination/{combinationId:long}", (long combinationId) =>
            {
                lock (s.Sync)
                {
                    var c = s.Combination(combinationId);
                    return c == null ? Results.NotFound() : Api.Json(s.MatchesOf(c).Select(m => m.Dto).ToList());
                }
            });
            g.MapGet("MatchEvents/Match/{matchId:long}", (long matchId) =>
            {
                lock (s.Sync)
                    return s.Matches.TryGetValue(matchId, out var m) ? Api.Json(m.Events.ToList()) : Results.NotFound();
            });

            // ---- notifications ----
            g.MapGet("Notifications/User/{userId:long}/Take/{pageSize:int}/Skip/{skip:int}", (long userId, int pageSize, int skip) => WithUser(s, userId, u =>
                Api.Json(u.Notifications.OrderByDescending(n => n.CreatedDate).Skip(skip).Take(pageSize).ToList())));
            g.MapGet("Notifications/Promotion/User/{userId:long}", (long userId) => WithUser(s, userId, u =>
                Api.Json(u.Notifications.Where(n => !n.IsRead && (n.NotificationTypeId == (long)NotificationType.UserPromoted || n.NotificationTypeId == (long)NotificationType.UserDemoted
                    || n.NotificationTypeId == (long)NotificationType.NewsNotification)).ToList())));
            g.MapGet("Notifications/Preferences/User/{userId:long}", (long userId) => WithUser(s, userId, u => Api.Json(u.Preferences)));
            g.MapPut("Notifications/Preferences/User/{userId:long}", async (HttpRequest request, long userId) =>
            {
                var preferences = await Api.Read<List<NotificationPreferenceDto>>(request) ?? new List<NotificationPreferenceDto>();
                return WithUser(s, userId, u =>
                {
                    foreach (var p in preferences)
                        foreach (var held in u.Preferences.Where(h => h.NotificationTypeId == p.NotificationTypeId))
                            held.State = p.State;
                    return Results.Ok();
                });
            });
            g.MapPost("Notifications/Contest/{contestRequestId:long}/User/{userId:long}/State/{state:bool}", (long contestRequestId, long userId, bool state) => WithUser(s, userId, u =>
            {
                var r = s.Request(contestRequestId);
                if (r == null || r.UserId != u.Id)
                    return Api.Fail("no such contest request");
                r.ReceiveNotifications = state;
                r.Updated = DateTime.UtcNow;
                return Results.Ok();
            }));
            g.MapGet("Notifications/Countnew/User/{userId:long}", (long userId) => WithUser(s, userId, u => Api.Json(u.Notifications.Count(n => n.IsNew))));
            g.MapPut("Notifications/MarkAsOld/User/{userId:long}", (long userId) => WithUser(s, userId, u =>
            {
                u.Notifications.ForEach(n => n.IsNew = false);
                s.NotificationsChanged(u);
                return Results.Ok();
            }));
            g.MapPut("Notifications/MarkAsRead/{notificationId:long}", (long notificationId) =>
            {
                lock (s.Sync)
                    return Api.Done(s.MarkAsRead(notificationId), "no such notification");
            });

            // ---- mission prizes: reports what the mission claims since the last call handed over ----
            g.MapPost("prize/winnings/{userId:long}", (long userId) => WithUser(s, userId, u =>
            {
                if (u.UnreportedMissionPrizes.Count == 0)
                    return Api.Fail("nothing to claim");
                var prizes = u.UnreportedMissionPrizes.ToList();
                u.UnreportedMissionPrizes.Clear();
                return Api.Json(prizes);
            }));

            // ---- bundles ----
            g.MapGet("Bundles/UserBundleGroups/User/{userId:long}", (long userId, long providerTypeId) => WithUser(s, userId, u => Api.Json(BundleGroups(s, u))));
            g.MapPost("Bundles/InitiateBundlePurchase", async (HttpRequest request) =>
            {
                var dto = await Api.Read<InitiateBundlePurchaseDto>(request);
                return WithUser(s, dto?.UserId, u =>
                {
                    var bundle = s.UserBundles.TryGetValue(dto.UserBundleId, out var b) && b.UserId == u.Id && b.Status != PurchaseStatus.Redeemed ? b : null;
                    if (bundle == null)
                        return Api.Json(new InitiateBundlePurchaseResult { Succeeded = false });
                    var purchase = new Purchase { Id = s.NextId(), UserId = u.Id, UserBundleId = bundle.Id, Status = PurchaseStatus.Initiated };
                    s.Purchases[purchase.Id] = purchase;
                    bundle.Status = PurchaseStatus.Initiated;
                    return Api.Json(new InitiateBundlePurchaseResult { Succeeded = true, PurchaseId = purchase.Id });
                });
            });
            g.MapPost("Bundles/CompleteBundlePurchase", async (HttpRequest request) =>
            {
                var dto = await Api.Read<CompleteBundlePurchaseDto>(request);
                return WithUser(s, dto?.UserId, u =>
                {
                    var purchase = s.Purchases.TryGetValue(dto.PurchaseId, out var p) && p.UserId == u.Id && p.UserBundleId != 0 && p.Status == PurchaseStatus.Initiated ? p : null;
                    if (purchase == null)
                        return Api.Json(new CompleteBundlePurchaseResult { Succeeded = false, Prizes = new List<PrizeWinningResultDto>() });
                    var bundle = s.UserBundles[purchase.UserBundleId];
                    // A bundle that costs money completes only with a receipt from the store.
                    var paid = bundle.GroupBundle.Bundle.IsFree || s.TakeReceipt(dto.PurchaseExternalId);
                    purchase.Status = paid ? PurchaseStatus.Completed : PurchaseStatus.Failed;
                    // A paid bundle's content is handed over at once: the app shows it as purchased.
                    bundle.Status = paid ? PurchaseStatus.Redeemed : PurchaseStatus.Failed;
                    var prizes = !paid ? new List<PrizeWinningResultDto>()
                        : bundle.GroupBundle.Bundle.Type == BundleType.PlayerUpgrade ? RaiseLevel(s, u, JsonConvert.DeserializeObject<PlayerUpgradeContent>(bundle.Content))
                        : JsonConvert.DeserializeObject<List<PrizeContent>>(bundle.Content).SelectMany(c => s.Grant(u, c.PrizeType, c.Quantity)).ToList();
                    return Api.Json(new CompleteBundlePurchaseResult { Succeeded = paid, Prizes = prizes });
                });
            });
        }

        /// <summary>Runs the route's work on the user under the state lock; 404 when there is no such user.</summary>
        public static IResult WithUser(State s, long? userId, Func<User, IResult> work)
        {
            lock (s.Sync)
            {
                var u = userId.HasValue ? s.User(userId.Value) : null;
                return u == null ? Results.NotFound() : work(u);
            }
        }

        private static GameWeekDto ThisWeek(State s) =>
            s.Weeks.FirstOrDefault(w => w.StartDate <= DateTime.UtcNow && DateTime.UtcNow < w.EndDate) ?? s.Weeks.First();

        /// <summary>Cards come from the combination's teams, else the competition's, else the user's favourite's.</summary>
        private static IEnumerable<PersonDto> Pool(State s, User u, long? combinationId, long? competitionId)
        {
            var c = combinationId.HasValue ? s.Combination(combinationId.Value) : null;
            return c != null ? s.PersonsIn(c) : s.PersonsOf(competitionId ?? u.FavoriteCompetitionId);
        }

        private static IResult OpenPack(State s, User u, InventoryPackDto item, OpenPackDto dto)
        {
            // A locked pack opens early for its unlock price: for a timed pack, diamonds by the time
            // left as the app shows it (0.95 * minutes^0.75, InventoryViewModel.SetPackUnlockTimer).
            var price = item?.UnlockDate == null || item.Pack.Type == PackType.Nakkipaketti ? (int)(item?.UnlockPrice ?? 0)
                : (int)Math.Round(0.95 * Math.Pow(Math.Max(0, (item.UnlockDate.Value - DateTime.UtcNow).TotalMinutes), 0.75));
            if (item == null || (item.IsLocked && !s.Spend(u, 0, price)))
                return Api.Json(new OpenPackResult { Status = OpenPackResult.OpenPackStatus.NotEnoughFunds, Cards = new List<CardDto>() });
            u.PackInventory.Remove(item);
            var cards = s.OpenPack(u, item.Pack, Pool(s, u, dto.CombinationId, dto.CompetitionId));
            return Api.Json(new OpenPackResult { Status = OpenPackResult.OpenPackStatus.Succeeded, Cards = cards, PackId = item.Id });
        }

        private static bool SpendBoosters(User u, BoosterType type, int copies)
        {
            var item = u.BoosterInventory.FirstOrDefault(b => b.Booster.Type == type);
            if (item == null || item.Copies < copies)
                return false;
            item.Copies -= copies;
            return true;
        }

        /// <summary>A player upgrade offers the next level of the user's first card that has one; null when none has.</summary>
        private static string UpgradeContent(State s, User u)
        {
            var item = u.Inventory.FirstOrDefault(p => s.NextLevel(p) != null);
            if (item == null)
                return null;
            var next = s.NextLevel(item);
            return JsonConvert.SerializeObject(new PlayerUpgradeContent
            {
                Id = item.Id, OptaId = item.Person.ExternalId, Name = item.Person.Name, InventoryPerson = JsonConvert.SerializeObject(item),
                UpgradeLevel = (PlayerLevel)((int)item.Level + 1), UpgradeRequiredCoins = next.Coins, UpgradeRequiredCopies = next.Copies,
                UpgradeLevelMinGoalPoints = next.MinGp, UpgradeLevelMaxGoalPoints = next.MaxGp
            });
        }

        /// <summary>A bought player upgrade raises the card to the offered level, with no coins or copies spent.</summary>
        private static List<PrizeWinningResultDto> RaiseLevel(State s, User u, PlayerUpgradeContent content)
        {
            var item = u.Inventory.FirstOrDefault(p => p.Id == content.Id);
            if (item != null && item.Level < (InventoryPersonLevel)(int)content.UpgradeLevel)
            {
                item.Level = (InventoryPersonLevel)(int)content.UpgradeLevel;
                s.RefreshUpgrade(item);
            }
            return new List<PrizeWinningResultDto>();
        }

        /// <summary>The bundle groups on offer now, each with the user's own bundle entries.</summary>
        private static List<UserBundleGroupDto> BundleGroups(State s, User u)
        {
            var now = DateTime.UtcNow;
            var groups = new List<UserBundleGroupDto>();
            foreach (var group in s.Seed.BundleGroups.Where(x => x.StartDate <= now && now <= x.EndDate))
            {
                var held = s.UserBundles.Values.Where(b => b.UserId == u.Id && b.Group == group).ToList();
                var groupId = held.FirstOrDefault()?.UserBundleGroupId ?? s.NextId();
                foreach (var groupBundle in group.BundleGroupBundles.Where(gb => held.All(b => b.GroupBundle != gb)))
                {
                    var content = groupBundle.Bundle.Type == BundleType.PlayerUpgrade ? UpgradeContent(s, u) : groupBundle.Bundle.Content;
                    if (content == null)
                        continue;
                    var bundle = new UserBundle { Id = s.NextId(), UserId = u.Id, UserBundleGroupId = groupId, Group = group, GroupBundle = groupBundle, Content = content };
                    s.UserBundles[bundle.Id] = bundle;
                    held.Add(bundle);
                }
                if (held.Count == 0)
                    continue;
                if (!u.BundleGroupsSeen.ContainsKey(group.Id))
                    u.BundleGroupsSeen[group.Id] = now;
                groups.Add(new UserBundleGroupDto
                {
                    Id = groupId, UserId = u.Id.ToString(), BundleGroupId = group.Id, BundleGroup = group, SeenDate = u.BundleGroupsSeen[group.Id],
                    UserBundles = held.Select(b => new UserBundleDto
                    {
                        Id = b.Id, UserBundleGroupId = groupId, BundleGroupBundleId = b.GroupBundle.Id, BundleGroupBundle = b.GroupBundle,
                        BundleContent = b.Content, PurchaseStatus = b.Status
                    }).ToList()
                });
            }
            return groups;
        }
    }
}
