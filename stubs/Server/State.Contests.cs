// Stand-in for the game's server: the contest side of its state. Combinations (a set of matches on
// a day), the contest each holds, the users' entries (contest requests) with their decks, and the
// training contests, which the server plays itself: their goals go out through the hubs and the
// contest ends with a ranking, medals and prizes.
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.ContestService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.API.Enumerations;

namespace Talvoto.BeatMyTeam.Server
{
    public class Combination
    {
        public long Id { get; set; }
        public long TypeId { get; set; }
        public CombinationStatus Status { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public long CompetitionId { get; set; }
        /// <summary>Coins a user pays to join.</summary>
        public int Fee { get; set; }

        public long ContestId;
        public bool IsTraining;
        public long TrainingContestTypeId;
        public int DurationSeconds;
        public VirtualContestEventsDto Events;
    }

    public class Match
    {
        public MatchDto Dto;
        public long CombinationId;
        public List<MatchEventDto> Events = new List<MatchEventDto>();
    }

    public class DeckCard
    {
        public long Id;
        public long InventoryPersonId;
        public long PersonId;
        public bool Captain;
        public bool Coach;
        public int Gp;
        public int Goals;
    }

    public class DeckBooster
    {
        public long Id;
        public long InventoryBoosterId;
        public BoosterDto Booster;
    }

    /// <summary>A user's entry in a combination's contest.</summary>
    public class ContestRequest
    {
        public long Id;
        public long UserId;
        public long CombinationId;
        public long ContestId;
        public long ContestTypeId;
        public bool ReceiveNotifications = true;
        public int LineUpEditCount;
        public DateTime Created = DateTime.UtcNow;
        public DateTime Updated = DateTime.UtcNow;
        public List<DeckCard> Cards = new List<DeckCard>();
        public List<DeckBooster> Boosters = new List<DeckBooster>();
        public int Value;
        public int Goals;
        public long Rank;
        public Medal? Medal;
        public List<MedalPrizeDto> Prizes = new List<MedalPrizeDto>();
        public bool PrizesClaimed;
    }

    /// <summary>A training (virtual contest) a user can start at any time.</summary>
    public class TrainingTemplate
    {
        public long ContestTypeId { get; set; }
        public long CombinationTypeId { get; set; }
        public long CompetitionId { get; set; }
        public int MatchCount { get; set; }
        public int DurationSeconds { get; set; }
        public int DailyLimit { get; set; }
        public int CooldownSeconds { get; set; }
        public DivisionLevel UnlockDivisionLevel { get; set; }
        public int Fee { get; set; }
        public List<VirtualContestPrizesDto> Prizes { get; set; }
    }

    public class TrainingUse
    {
        public DateTime Day;
        public int Count;
        public DateTime? LastJoinedUtc;
        public DateTime? CooldownUntil;
    }

    public partial class State
    {
        public Dictionary<long, Combination> Combinations = new Dictionary<long, Combination>();
        public Dictionary<long, Match> Matches = new Dictionary<long, Match>();
        public Dictionary<long, ContestRequest> Requests = new Dictionary<long, ContestRequest>();
        public List<GameWeekDto> Weeks = new List<GameWeekDto>();
        public List<GameDayDto> Days = new List<GameDayDto>();

        private void SetupContests()
        {
            Weeks = Seed.GameWeeks;
            foreach (var week in Weeks)
            {
                // The app counts a week's days from Monday (today's index from DayOfWeek): the
                // seeded weeks move to their nearest Monday.
                var offset = ((int)week.StartDate.DayOfWeek + 6) % 7;
                offset = offset > 3 ? offset - 7 : offset;
                week.StartDate = week.StartDate.AddDays(-offset);
                week.EndDate = week.EndDate.AddDays(-offset);
                for (var i = 0; i < (week.EndDate - week.StartDate).Days; i++)
                {
                    var start = week.StartDate.AddDays(i);
                    Days.Add(new GameDayDto { Id = week.Id * 100 + i + 1, Number = i + 1, Name = start.DayOfWeek.ToString(), StartDate = start, EndDate = start.AddDays(1), GameWeek = week });
                }
            }

            foreach (var c in Seed.Combinations)
            {
                c.ContestId = NextId();
                Combinations[c.Id] = c;
            }
            foreach (var m in Seed.Matches)
                Matches[m.Id] = new Match
                {
                    CombinationId = m.CombinationId,
                    Dto = new MatchDto
                    {
                        Id = m.Id, Status = m.Status, StartDate = m.StartDate, Minute = m.Minute,
                        HomeTeam = Teams[m.HomeTeamId], AwayTeam = Teams[m.AwayTeamId],
                        HomeTeamScore = m.HomeTeamScore, AwayTeamScore = m.AwayTeamScore
                    }
                };
            foreach (var e in Seed.MatchEvents)
            {
                var id = NextId();
                Matches[e.MatchId].Events.Add(new MatchEventDto
                {
                    MatchEventId = id, Id = e.MatchId, Type = e.Type, Minute = e.Minute,
                    Team = Teams[PersonTeam[e.PersonId]], Person = Persons[e.PersonId]
                });
            }
            foreach (var entry in Seed.ContestEntries)
            {
                var u = Users[entry.UserId];
                var r = NewRequest(u, Combinations[entry.CombinationId], entry.ContestTypeId);
                r.Cards = entry.PersonIds.Select(p => new DeckCard
                {
                    Id = NextId(), PersonId = p, InventoryPersonId = u.Inventory.FirstOrDefault(i => i.Person.Id == p)?.Id ?? 0
                }).ToList();
                r.Value = entry.Value;
                r.Goals = entry.Goals;
            }
            foreach (var c in Combinations.Values.Where(c => c.Status == CombinationStatus.Ended))
                Rank(c);
        }

        public Combination Combination(long id) => Combinations.TryGetValue(id, out var c) ? c : null;
        public ContestRequest Request(long id) => Requests.TryGetValue(id, out var r) ? r : null;
        public ContestRequest RequestOf(User u, long combinationId) => Requests.Values.FirstOrDefault(r => r.UserId == u.Id && r.CombinationId == combinationId);
        public IEnumerable<Match> MatchesOf(Combination c) => Matches.Values.Where(m => m.CombinationId == c.Id).OrderBy(m => m.Dto.Id);
        public IEnumerable<ContestRequest> RequestsIn(Combination c) => Requests.Values.Where(r => r.CombinationId == c.Id);
        public GameDayDto DayOf(DateTime date) => Days.FirstOrDefault(d => d.StartDate <= date && date < d.EndDate);
        public bool Unclaimed(ContestRequest r) => !r.PrizesClaimed && r.Prizes.Count > 0 && Combinations[r.CombinationId].Status == CombinationStatus.Ended;

        /// <summary>Persons of the teams that play in the combination's matches.</summary>
        public IEnumerable<PersonDto> PersonsIn(Combination c)
        {
            var teams = MatchesOf(c).SelectMany(m => new[] { m.Dto.HomeTeam.Id, m.Dto.AwayTeam.Id }).ToHashSet();
            return Persons.Values.Where(p => teams.Contains(PersonTeam[p.Id]));
        }

        private ContestRequest NewRequest(User u, Combination c, long contestTypeId)
        {
            var r = new ContestRequest { Id = NextId(), UserId = u.Id, CombinationId = c.Id, ContestId = c.ContestId, ContestTypeId = contestTypeId };
            Requests[r.Id] = r;
            return r;
        }

        // ---- joining ---------------------------------------------------------------------------

        /// <summary>Joins a scheduled (real) combination for its fee.</summary>
        public ContestRequest Join(User u, long combinationId, long contestTypeId, out string error)
        {
            var c = Combination(combinationId);
            error = c == null || c.IsTraining ? "no such contest"
                : c.Status != CombinationStatus.Scheduled ? "the contest has started"
                : RequestOf(u, c.Id) != null ? "already joined"
                : !Spend(u, c.Fee, 0) ? "not enough coins" : null;
            if (error != null)
                return null;
            var r = NewRequest(u, c, contestTypeId);
            Progress(u, MissionTypes.JoinContests, 1);
            return r;
        }

        public VirtualContestStatusesDto TrainingStatus(User u, TrainingTemplate t)
        {
            var use = TrainingUseOf(u, t);
            return new VirtualContestStatusesDto
            {
                IsLocked = u.DivisionLevel < t.UnlockDivisionLevel,
                ContestTypeId = t.ContestTypeId,
                TodayJoinCount = use.Count,
                CooldownTime = TimeSpan.FromSeconds(t.CooldownSeconds),
                UnlockDate = use.CooldownUntil > DateTime.UtcNow ? use.CooldownUntil : null,
                LastJoinedUtc = use.LastJoinedUtc,
                DailyLimitEndDate = use.Count >= t.DailyLimit ? Today.AddDays(1) : null,
                PrizeDtos = t.Prizes,
                Duration = TimeSpan.FromSeconds(t.DurationSeconds)
            };
        }

        private TrainingUse TrainingUseOf(User u, TrainingTemplate t)
        {
            if (!u.Trainings.TryGetValue(t.ContestTypeId, out var use) || use.Day != Today)
                u.Trainings[t.ContestTypeId] = use = new TrainingUse { Day = Today, LastJoinedUtc = use?.LastJoinedUtc, CooldownUntil = use?.CooldownUntil };
            return use;
        }

        /// <summary>
        /// Joins a training: a new combination of the template's size, its matches drawn from the
        /// user's favourite competition, with the seed's bots as the other players.
        /// </summary>
        public ContestRequest JoinTraining(User u, long contestTypeId, out string error)
        {
            var t = Seed.Trainings.FirstOrDefault(x => x.ContestTypeId == contestTypeId);
            var status = t == null ? null : TrainingStatus(u, t);
            error = t == null ? "no such training"
                : status.IsLocked ? "locked"
                : status.IsInCooldown || status.WaitingNextDay ? "cooling down"
                : !Spend(u, t.Fee, 0) ? "not enough coins" : null;
            if (error != null)
                return null;

            var now = DateTime.UtcNow;
            var competitionId = u.FavoriteCompetitionId.HasValue && TeamCompetition.Values.Count(v => v == u.FavoriteCompetitionId) >= 2
                ? u.FavoriteCompetitionId.Value : t.CompetitionId;
            var c = new Combination
            {
                Id = NextId(), ContestId = NextId(), TypeId = t.CombinationTypeId, Status = CombinationStatus.Scheduled,
                StartDate = now, EndDate = now.AddSeconds(t.DurationSeconds), CompetitionId = competitionId, Fee = t.Fee,
                IsTraining = true, TrainingContestTypeId = t.ContestTypeId, DurationSeconds = t.DurationSeconds
            };
            Combinations[c.Id] = c;
            var teams = TeamCompetition.Where(x => x.Value == competitionId).Select(x => Teams[x.Key]).OrderBy(_ => Rng.Next()).ToList();
            for (var i = 0; i + 1 < teams.Count && i / 2 < t.MatchCount; i += 2)
            {
                var id = NextId();
                Matches[id] = new Match
                {
                    CombinationId = c.Id,
                    Dto = new MatchDto { Id = id, Status = MatchStatus.Scheduled, StartDate = now, HomeTeam = teams[i], AwayTeam = teams[i + 1], HomeTeamScore = "0", AwayTeamScore = "0" }
                };
            }

            var r = NewRequest(u, c, contestTypeId);
            var players = PersonsIn(c).Where(p => p.Type == PersonType.Player).ToList();
            foreach (var bot in Seed.TrainingBots.Select(User).Where(b => b != null && b.Id != u.Id))
            {
                var deck = NewRequest(bot, c, contestTypeId);
                deck.Cards = players.OrderBy(_ => Rng.Next()).Take(5).Select(p => new DeckCard { Id = NextId(), PersonId = p.Id }).ToList();
            }

            var use = TrainingUseOf(u, t);
            use.Count++;
            use.LastJoinedUtc = now;
            Progress(u, MissionTypes.JoinContests, 1);
            return r;
        }

        // ---- decks -----------------------------------------------------------------------------

        public bool CanEditDeck(ContestRequest r)
        {
            var c = Combinations[r.CombinationId];
            return c.IsTraining ? c.Status == CombinationStatus.Scheduled : c.Status != CombinationStatus.Ended && c.Status != CombinationStatus.Cancelled;
        }

        /// <summary>Sets the deck's persons from the user's inventory; the captain and coach are marked.</summary>
        public void SetDeckPersons(User u, ContestRequest r, IEnumerable<long> inventoryPersonIds, long? captainId, long? coachId)
        {
            var ids = inventoryPersonIds.Concat(coachId.HasValue ? new[] { coachId.Value } : Array.Empty<long>()).Distinct();
            r.Cards = ids.Select(id => u.Inventory.FirstOrDefault(p => p.Id == id)).Where(p => p != null)
                .Select(p => new DeckCard
                {
                    Id = r.Cards.FirstOrDefault(c => c.InventoryPersonId == p.Id)?.Id ?? NextId(),
                    InventoryPersonId = p.Id,
                    PersonId = p.Person.Id,
                    Captain = p.Id == captainId,
                    Coach = p.Id == coachId || p.Person.Type == PersonType.Coach
                }).ToList();
            r.Updated = DateTime.UtcNow;
        }

        /// <summary>Puts boosters in the deck; each newly placed one uses up a copy.</summary>
        public void SetDeckBoosters(User u, ContestRequest r, IEnumerable<long> inventoryBoosterIds)
        {
            var placed = new List<DeckBooster>();
            foreach (var id in inventoryBoosterIds.Distinct())
            {
                var kept = r.Boosters.FirstOrDefault(b => b.InventoryBoosterId == id);
                var item = u.BoosterInventory.FirstOrDefault(b => b.Id == id);
                if (kept != null)
                    placed.Add(kept);
                else if (item != null && item.Copies > 0)
                {
                    item.Copies--;
                    placed.Add(new DeckBooster { Id = NextId(), InventoryBoosterId = id, Booster = item.Booster });
                    Progress(u, MissionTypes.UseBoosters, 1);
                }
            }
            r.Boosters = placed;
            r.Updated = DateTime.UtcNow;
        }

        public int EditCost(ContestRequest r)
        {
            var costs = Seed.CommonSettings.EditCosts;
            return (costs.FirstOrDefault(e => e.Edits == r.LineUpEditCount + 1) ?? costs.Last()).Diamonds;
        }

        // ---- replies ---------------------------------------------------------------------------

        public CombinationDto CombinationDto(Combination c) => new CombinationDto
        {
            Id = c.Id, TypeId = c.TypeId, Status = c.Status, StartDate = c.StartDate, EndDate = c.EndDate,
            Competition = Competitions[c.CompetitionId], MatchesCount = MatchesOf(c).Count()
        };

        public ScheduledCombinationDto Scheduled(Combination c, User u) => new ScheduledCombinationDto
        {
            Id = c.Id,
            StartDate = c.StartDate,
            CreatedBy = "server",
            ContestRequests = RequestsIn(c).Select(r => new ContestRequestDto { UserId = r.UserId }).ToList(),
            GameDay = DayOf(c.StartDate),
            Competition = Competitions[c.CompetitionId],
            Matches = MatchesOf(c).Select(m => new ScheduledMatchDto
            {
                MatchId = m.Dto.Id, HomeTeamId = m.Dto.HomeTeam.Id, AwayTeamId = m.Dto.AwayTeam.Id,
                HomeTeamName = m.Dto.HomeTeam.Name, AwayTeamName = m.Dto.AwayTeam.Name, StartTime = m.Dto.StartDate, CombinationId = c.Id
            }).ToList(),
            UtcDay = (int)c.StartDate.DayOfWeek,
            MatchesCount = MatchesOf(c).Count(),
            AvailablePlayers = AvailablePlayers(u, c),
            IsSimulated = c.IsTraining,
            CombinationStatusId = (long)c.Status,
            UserContestRequestId = RequestOf(u, c.Id)?.Id,
            CombinationTypeId = c.TypeId
        };

        public int AvailablePlayers(User u, Combination c)
        {
            var persons = PersonsIn(c).Select(p => p.Id).ToHashSet();
            return u.Inventory.Count(p => persons.Contains(p.Person.Id));
        }

        public List<ContestLeaderboardEntry> ContestBoard(Combination c) =>
            RequestsIn(c).OrderByDescending(r => r.Value).ThenByDescending(r => r.Goals).ThenBy(r => r.Id)
                .Select((r, i) => new ContestLeaderboardEntry
                {
                    Value = r.Value, Goals = r.Goals, UserId = r.UserId, UserName = Users[r.UserId].Name, ImageUrl = Users[r.UserId].ImageUrl,
                    MedalTypeId = (int?)r.Medal, Rank = i + 1, BoosterUsed = r.Boosters.Count > 0
                }).ToList();

        private List<MedalPrizeDto> MedalPrizesFor(Combination c, Medal medal)
        {
            if (!c.IsTraining)
                return Seed.MedalPrizes.TryGetValue(medal, out var prizes) ? prizes : new List<MedalPrizeDto>();
            var t = Seed.Trainings.First(x => x.ContestTypeId == c.TrainingContestTypeId);
            return medal != Medal.Gold ? new List<MedalPrizeDto>()
                : t.Prizes.Select(p => new MedalPrizeDto { Id = p.PrizeTypeId, Type = (PrizeType)p.PrizeTypeId, Quantity = p.Amount }).ToList();
        }

        public List<ContestWinningsInfo> Winnings(Combination c) =>
            new[] { Medal.Gold, Medal.Silver, Medal.Bronze }.SelectMany(medal => MedalPrizesFor(c, medal).Select(p => new ContestWinningsInfo
            {
                MedalTypeId = (long)medal, PrizeTypeId = (long)p.Type, PrizeType = p.Type.ToString(), Amount = p.Quantity
            })).ToList();

        public List<ContestCards> ContestCards(ContestRequest r)
        {
            var owner = Users[r.UserId];
            return r.Cards.Select(card =>
            {
                var person = Persons[card.PersonId];
                var item = owner.Inventory.FirstOrDefault(p => p.Id == card.InventoryPersonId);
                var team = Teams[PersonTeam[person.Id]];
                var competition = Competitions[TeamCompetition[team.Id]];
                return new ContestCards
                {
                    InventoryCardId = card.InventoryPersonId, CardDeckId = card.Id, PlayerId = person.Id, PlayerName = person.Name,
                    PlayerPosition = person.Position.ToString(), PlayerPositionId = (long)person.Position, PlayerImageUrl = null,
                    PlayerTeamId = team.Id, PlayerTeamName = team.Name, PlayerLeagueId = competition.Id, PlayerLeagueName = competition.Name,
                    PlayerLevel = ((int)(item?.Level ?? InventoryPersonLevel.Level1)).ToString(), PlayerGp = card.Gp, PlayerAvgScore = person.AverageGoals ?? 0,
                    CardCount = item?.Copies ?? 0, NextLevelRequirement = item?.UpgradeRequiredCopies ?? 0,
                    Rarity = (person.Rarity ?? PersonRarity.Common).ToString(), Coach = card.Coach, Captain = card.Captain,
                    OnFire = person.IsOnFire ?? false
                };
            }).ToList();
        }

        public List<ContestBoosters> ContestBoosters(ContestRequest r) => r.Boosters.Select(b => new ContestBoosters
        {
            CardDeckId = b.Id, Automatic = b.Booster.IsAutomatic, Active = true, InventoryCardId = b.InventoryBoosterId,
            BoosterId = b.Booster.Id, BoosterTypeId = (long)b.Booster.Type, BoosterType = b.Booster.Type.ToString()
        }).ToList();

        public List<ContestMatches> ContestMatches(Combination c) => MatchesOf(c).Select(m => new ContestMatches
        {
            MatchId = m.Dto.Id, UtcStartDate = m.Dto.StartDate, HomeTeamId = m.Dto.HomeTeam.Id, HomeTeamName = m.Dto.HomeTeam.Name,
            AwayTeamId = m.Dto.AwayTeam.Id, AwayTeamName = m.Dto.AwayTeam.Name
        }).ToList();

        public ContestRequestMap Map(ContestRequest r)
        {
            var c = Combinations[r.CombinationId];
            return new ContestRequestMap
            {
                id = r.Id.ToString(), _createdDate = r.Created, ContestId = r.ContestId, ContestRequestId = r.Id, CombinationId = c.Id,
                UserId = r.UserId, ContestTypeId = r.ContestTypeId, ContestRules = c.IsTraining ? Seed.TrainingRules : Seed.ContestRules,
                VirtualRunTime = c.IsTraining && c.Status != CombinationStatus.Scheduled ? c.StartDate : null,
                ContestCards = ContestCards(r), ContestBoosters = ContestBoosters(r), ContestLeaderboard = ContestBoard(c), ContestWinnings = Winnings(c)
            };
        }

        public ContestRequestExtendedMap Extended(ContestRequest r)
        {
            var c = Combinations[r.CombinationId];
            return new ContestRequestExtendedMap
            {
                ContestId = r.ContestId, ContestRequestId = r.Id, CombinationStatus = c.Status, CombinationId = c.Id, UserId = r.UserId,
                ContestTypeId = r.ContestTypeId, ReceiveNotifications = r.ReceiveNotifications,
                ContestRules = c.IsTraining ? Seed.TrainingRules : Seed.ContestRules,
                VirtualRunTime = c.IsTraining && c.Status != CombinationStatus.Scheduled ? c.StartDate : null,
                ContestCards = ContestCards(r), ContestBoosters = ContestBoosters(r), ContestLeaderboard = ContestBoard(c), ContestWinnings = Winnings(c),
                LineUpEditCount = r.LineUpEditCount, StartDate = c.StartDate, GameDay = DayOf(c.StartDate), Competition = Competitions[c.CompetitionId],
                UtcDay = (int)c.StartDate.DayOfWeek, MatchesCount = MatchesOf(c).Count(), AvailablePlayers = AvailablePlayers(Users[r.UserId], c),
                IsSimulated = c.IsTraining, CombinationTypeId = c.TypeId, Matches = ContestMatches(c)
            };
        }

        public JoinedCombinationDto Joined(ContestRequest r)
        {
            var c = Combinations[r.CombinationId];
            return new JoinedCombinationDto
            {
                Id = r.Id, Medal = r.Medal, MedalPrizesClaimed = c.Status == CombinationStatus.Ended ? r.PrizesClaimed : null,
                Combination = CombinationDto(c), MedalPrizes = r.Prizes
            };
        }

        /// <summary>
        /// The user's entries whose combination is in the given state, soonest (or latest ended)
        /// first. The state is read by name, as 001 names each twice (Scheduled or Upcoming, Ended
        /// or Finished, EndedWithUnclaimedMedalPrizes or Won).
        /// </summary>
        public IEnumerable<ContestRequest> JoinedWith(User u, JoinedCombinationStatusesDto status)
        {
            var mine = Requests.Values.Where(r => r.UserId == u.Id).Select(r => (r, c: Combinations[r.CombinationId]));
            switch (status.ToString())
            {
                case "Scheduled":
                case "Upcoming":
                    return mine.Where(x => x.c.Status == CombinationStatus.Scheduled || x.c.Status == CombinationStatus.Starting).OrderBy(x => x.c.StartDate).Select(x => x.r);
                case "Started":
                    return mine.Where(x => x.c.Status == CombinationStatus.Started).OrderBy(x => x.c.StartDate).Select(x => x.r);
                case "Ended":
                case "Finished":
                    return mine.Where(x => x.c.Status == CombinationStatus.Ended).OrderByDescending(x => x.c.EndDate).Select(x => x.r);
                default:
                    return mine.Where(x => Unclaimed(x.r)).OrderByDescending(x => x.c.EndDate).Select(x => x.r);
            }
        }

        /// <summary>The deck's persons' events in the combination's matches, between the contest's start and end.</summary>
        public List<ContestEventsDto> ContestEvents(ContestRequest r)
        {
            var c = Combinations[r.CombinationId];
            var persons = r.Cards.Select(card => card.PersonId).ToHashSet();
            var events = new List<ContestEventsDto>();
            if (c.Status == CombinationStatus.Scheduled)
                return events;
            events.Add(new ContestEventsDto { Id = c.Id, Type = ContestEventType.ContestStarted, DateTime = c.StartDate });
            foreach (var m in MatchesOf(c))
                foreach (var e in m.Events.Where(e => persons.Contains(e.Person.Id)))
                    events.Add(new ContestEventsDto
                    {
                        Id = e.MatchEventId,
                        Type = e.Type == MatchEventType.YellowCard ? ContestEventType.YellowCard : e.Type == MatchEventType.RedCard ? ContestEventType.RedCard : ContestEventType.Goal,
                        DateTime = (m.Dto.StartDate ?? c.StartDate).AddMinutes(e.Minute ?? 0),
                        HomeTeam = m.Dto.HomeTeam.Name, AwayTeam = m.Dto.AwayTeam.Name, HomeTeamScore = m.Dto.HomeTeamScore, AwayTeamScore = m.Dto.AwayTeamScore,
                        Player = e.Person.Name, PlayerTeam = e.Team.Name, Minute = e.Minute, MinuteExtra = e.MinuteExtra
                    });
            if (c.Status == CombinationStatus.Ended)
                events.Add(new ContestEventsDto { Id = c.Id, Type = ContestEventType.ContestFinished, DateTime = c.EndDate });
            return events;
        }

        // ---- prizes ----------------------------------------------------------------------------

        /// <summary>Hands over an ended entry's medal prizes, once.</summary>
        public ClaimMedalPrizesResultDto ClaimMedalPrizes(User u, long requestId)
        {
            var r = Request(requestId);
            if (r == null || r.UserId != u.Id || !Unclaimed(r))
                return new ClaimMedalPrizesResultDto { Succeeded = false, Prizes = new List<PrizeWinningResultDto>() };
            r.PrizesClaimed = true;
            r.Updated = DateTime.UtcNow;
            return new ClaimMedalPrizesResultDto { Succeeded = true, Prizes = r.Prizes.SelectMany(p => Grant(u, p.Type, p.Quantity)).ToList() };
        }

        /// <summary>Ranks an ended combination's entries: medals to the first three that scored, and their prizes.</summary>
        private void Rank(Combination c)
        {
            var board = ContestBoard(c);
            foreach (var entry in board)
            {
                var r = RequestsIn(c).First(x => x.UserId == entry.UserId);
                r.Rank = entry.Rank;
                r.Medal = entry.Rank <= 3 && entry.Value > 0 ? (Medal)entry.Rank : null;
                r.Prizes = r.Medal.HasValue ? MedalPrizesFor(c, r.Medal.Value) : new List<MedalPrizeDto>();
                r.PrizesClaimed = r.Prizes.Count == 0;
            }
        }

        // ---- trainings -------------------------------------------------------------------------

        /// <summary>
        /// Starts a training that has been joined: draws its goals and cards and plays them through
        /// the hubs over the training's length. Starting one already running is a no-op.
        /// </summary>
        public bool StartTraining(long combinationId)
        {
            var c = Combination(combinationId);
            if (c == null || !c.IsTraining)
                return false;
            if (c.Status != CombinationStatus.Scheduled)
                return true;
            var now = DateTime.UtcNow;
            c.Status = CombinationStatus.Started;
            c.StartDate = now;
            c.EndDate = now.AddSeconds(c.DurationSeconds);
            foreach (var m in MatchesOf(c))
            {
                m.Dto.Status = MatchStatus.Started;
                m.Dto.StartDate = now;
                m.Dto.Minute = 0;
            }
            c.Events = DrawTraining(c);
            foreach (var r in RequestsIn(c))
                r.Updated = now;
            _ = Task.Run(() => PlayTraining(c));
            return true;
        }

        private int GoalGp(ContestRequest r, DeckCard card)
        {
            var level = (int)(Users[r.UserId].Inventory.FirstOrDefault(p => p.Id == card.InventoryPersonId)?.Level ?? InventoryPersonLevel.Level1);
            var gp = Seed.GpPerGoal + 2 * (level - 1);
            return card.Captain ? gp * 2 : gp;
        }

        private VirtualContestEventsDto DrawTraining(Combination c)
        {
            var events = new VirtualContestEventsDto
            {
                ContestType = (ContestType)c.TrainingContestTypeId, ContestId = c.ContestId, CombinationId = c.Id,
                VirtualStartTimeUtc = c.StartDate, VirtualContestTotalTimeInSeconds = c.DurationSeconds,
                Goals = new List<VirtualGoalEventDto>(), MatchEvents = new List<VirtualMatchEventDto>(),
                ContestStatusEvents = new List<VirtualContestStatusEventsDto>
                {
                    new VirtualContestStatusEventsDto { VirtualContestStatus = VirtualContestStatuses.Started, EventProcessTimeInSeconds = 0 },
                    new VirtualContestStatusEventsDto { VirtualContestStatus = VirtualContestStatuses.Ended, EventProcessTimeInSeconds = c.DurationSeconds }
                }
            };
            var requests = RequestsIn(c).ToList();
            var picked = requests.SelectMany(r => r.Cards).Where(card => !card.Coach).Select(card => card.PersonId).ToHashSet();
            int Seconds(int minute) => Math.Max(1, minute * (c.DurationSeconds - 5) / 90);

            foreach (var m in MatchesOf(c))
            {
                int home = 0, away = 0;
                foreach (var minute in Enumerable.Range(0, Rng.Next(1, 4)).Select(_ => Rng.Next(1, 91)).Distinct().OrderBy(x => x))
                {
                    var team = Rng.Next(2) == 0 ? m.Dto.HomeTeam : m.Dto.AwayTeam;
                    var players = Persons.Values.Where(p => PersonTeam[p.Id] == team.Id && p.Type == PersonType.Player).ToList();
                    if (players.Count == 0)
                        continue;
                    var inDecks = players.Where(p => picked.Contains(p.Id)).ToList();
                    var scorer = inDecks.Count > 0 && Rng.Next(10) < 7 ? inDecks[Rng.Next(inDecks.Count)] : players[Rng.Next(players.Count)];
                    if (team == m.Dto.HomeTeam) home++; else away++;
                    events.Goals.Add(new VirtualGoalEventDto
                    {
                        VirtualGoalId = Guid.NewGuid().ToString(), MatchId = m.Dto.Id, GoalMinute = minute, TeamId = team.Id,
                        PersonId = scorer.Id, PersonName = scorer.Name, EventProcessTimeInSeconds = Seconds(minute), MatchMinute = minute,
                        HomeTeamScore = home, AwayTeamScore = away,
                        ScorerUsersAndBots = requests.Select(r => (r, card: r.Cards.FirstOrDefault(x => x.PersonId == scorer.Id && !x.Coach)))
                            .Where(x => x.card != null)
                            .Select(x => new VirtualGoalEventScorrers
                            {
                                UserOrBotId = x.r.UserId, Gp = GoalGp(x.r, x.card),
                                InventoryCardId = x.card.InventoryPersonId == 0 ? null : x.card.InventoryPersonId, DeckCardId = x.card.Id
                            }).ToList()
                    });
                }
                var booked = Persons.Values.Where(p => (PersonTeam[p.Id] == m.Dto.HomeTeam.Id || PersonTeam[p.Id] == m.Dto.AwayTeam.Id) && p.Type == PersonType.Player).ToList();
                if (booked.Count == 0)
                    continue;
                var yellow = booked[Rng.Next(booked.Count)];
                var yellowMinute = Rng.Next(1, 91);
                events.MatchEvents.Add(new VirtualMatchEventDto
                {
                    MatchId = m.Dto.Id, TeamId = PersonTeam[yellow.Id], PersonId = yellow.Id, PersonName = yellow.Name, MatchMinute = yellowMinute,
                    VirtualMatchEventType = VirtualMatchEventTypes.YellowCard, EventProcessTimeInSeconds = Seconds(yellowMinute)
                });
            }
            return events;
        }

        private static MatchState StateOf(Match m, int period, string minute) => new MatchState
        {
            matchId = m.Dto.Id, homeTeamScore = long.Parse(m.Dto.HomeTeamScore ?? "0"), awayTeamScore = long.Parse(m.Dto.AwayTeamScore ?? "0"),
            minute = minute, matchPeriodId = period, homeTeamId = m.Dto.HomeTeam.Id, awayTeamId = m.Dto.AwayTeam.Id
        };

        private async Task PlayTraining(Combination c)
        {
            var start = DateTime.UtcNow;
            lock (Sync)
            {
                Hubs.StatusChanged(c.ContestId, c.Id, "Started");
                foreach (var m in MatchesOf(c))
                    Hubs.MatchInfoChanged(c.Id, StateOf(m, 1, "0'"));
            }

            var timeline = c.Events.Goals.Select(g => (g.EventProcessTimeInSeconds, (object)g))
                .Concat(c.Events.MatchEvents.Select(e => (e.EventProcessTimeInSeconds, (object)e)))
                .OrderBy(x => x.Item1).ToList();
            var goalNumber = 0;
            foreach (var (seconds, item) in timeline)
            {
                var wait = start.AddSeconds(seconds) - DateTime.UtcNow;
                if (wait > TimeSpan.Zero)
                    await Task.Delay(wait);
                lock (Sync)
                {
                    if (item is VirtualGoalEventDto goal)
                        PlayGoal(c, goal, ++goalNumber);
                    else
                        PlayCard(c, (VirtualMatchEventDto)item);
                }
            }

            var end = start.AddSeconds(c.DurationSeconds) - DateTime.UtcNow;
            if (end > TimeSpan.Zero)
                await Task.Delay(end);
            lock (Sync)
                EndTraining(c);
        }

        private void PlayGoal(Combination c, VirtualGoalEventDto goal, int number)
        {
            var m = Matches[goal.MatchId];
            m.Dto.HomeTeamScore = goal.HomeTeamScore.ToString();
            m.Dto.AwayTeamScore = goal.AwayTeamScore.ToString();
            m.Dto.Minute = goal.MatchMinute;
            var id = NextId();
            m.Events.Add(new MatchEventDto { MatchEventId = id, Id = m.Dto.Id, Type = MatchEventType.Goal, Minute = goal.MatchMinute, Team = Teams[goal.TeamId], Person = Persons[goal.PersonId] });
            Hubs.MatchEventAdded(c.Id, new MatchEvent
            {
                Id = id, MatchId = m.Dto.Id, TeamId = goal.TeamId, PersonId = goal.PersonId, Name = goal.PersonName, Minute = goal.MatchMinute,
                MatchEventType = (int)VirtualMatchEventTypes.Goal, MatchEventTypeString = nameof(VirtualMatchEventTypes.Goal)
            });
            Hubs.MatchInfoChanged(c.Id, StateOf(m, goal.MatchMinute > 45 ? 3 : 1, goal.MatchMinute + "'"));

            foreach (var scorer in goal.ScorerUsersAndBots)
            {
                var r = RequestsIn(c).First(x => x.UserId == scorer.UserOrBotId);
                var card = r.Cards.First(x => x.Id == scorer.DeckCardId);
                card.Gp += scorer.Gp;
                card.Goals++;
                r.Value += scorer.Gp;
                r.Goals++;
                r.Updated = DateTime.UtcNow;
                Hubs.DeckCardInfoChanged(c.ContestId, new DeckCardInfo
                {
                    ContestDeckId = card.Id, Goals = card.Goals, Number = number, GPs = card.Gp, MatchId = m.Dto.Id, CombinationId = c.Id, ContestId = c.ContestId
                });
                Hubs.ContestScoreChanged(r.UserId, r.Value);
            }
            if (goal.ScorerUsersAndBots.Count > 0)
                Hubs.LeaderboardUpdated(c.ContestId);
        }

        private void PlayCard(Combination c, VirtualMatchEventDto card)
        {
            var m = Matches[card.MatchId];
            var id = NextId();
            m.Events.Add(new MatchEventDto { MatchEventId = id, Id = m.Dto.Id, Type = MatchEventType.YellowCard, Minute = card.MatchMinute, Team = Teams[card.TeamId], Person = Persons[card.PersonId] });
            Hubs.MatchEventAdded(c.Id, new MatchEvent
            {
                Id = id, MatchId = m.Dto.Id, TeamId = card.TeamId, PersonId = card.PersonId, Name = card.PersonName, Minute = card.MatchMinute,
                MatchEventType = (int)card.VirtualMatchEventType, MatchEventTypeString = card.VirtualMatchEventType.ToString()
            });
        }

        /// <summary>Ends a training: full time, ranking and medals, the players' totals, missions and notifications.</summary>
        private void EndTraining(Combination c)
        {
            c.Status = CombinationStatus.Ended;
            foreach (var m in MatchesOf(c))
            {
                m.Dto.Status = MatchStatus.Ended;
                m.Dto.Minute = 90;
                Hubs.MatchInfoChanged(c.Id, StateOf(m, 8, "FT"));
            }
            Rank(c);
            foreach (var r in RequestsIn(c))
            {
                var u = Users[r.UserId];
                r.Updated = DateTime.UtcNow;
                u.Goals += r.Goals;
                u.GPs += r.Value;
                if (r.Medal == Medal.Gold) { u.GoldMedals++; u.ContestWins++; }
                if (r.Medal == Medal.Silver) u.SilverMedals++;
                if (r.Medal == Medal.Bronze) u.BronzeMedals++;
                Progress(u, MissionTypes.ScoreGoals, r.Goals);
                Progress(u, MissionTypes.ScoreGP, r.Value);
                Progress(u, MissionTypes.GetMedals, r.Medal.HasValue ? 1 : 0);
                Notify(u, r.Medal == Medal.Gold ? NotificationType.TrainingWon : NotificationType.ContestEnded,
                    $"Training ended: rank {r.Rank}, {r.Value} GP", r.ContestId);
            }
            var player = RequestsIn(c).Select(r => Users[r.UserId]).FirstOrDefault(u => !Seed.TrainingBots.Contains(u.Id));
            if (player != null)
            {
                var t = Seed.Trainings.First(x => x.ContestTypeId == c.TrainingContestTypeId);
                TrainingUseOf(player, t).CooldownUntil = DateTime.UtcNow.AddSeconds(t.CooldownSeconds);
            }
            Hubs.LeaderboardUpdated(c.ContestId);
            Hubs.StatusChanged(c.ContestId, c.Id, "Ended");
        }
    }
}
