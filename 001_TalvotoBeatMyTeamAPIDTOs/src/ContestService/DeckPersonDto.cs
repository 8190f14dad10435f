using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    /// <summary>
    /// A person card in a deck with its contest results. The nullable fields are unset before
    /// scoring.
    /// </summary>
    public class DeckPersonDto
    {
        public long Id { get; set; }

        //Person in the inventory
        public InventoryPersonDto InventoryPerson { get; set; }

        //Is the person captain?
        public bool? IsCaptain { get; set; }

        //Total goals scored by the person
        public int? Goals { get; set; }

        //Total points scored by the person in all the games
        public int? Points { get; set; }
    }
}
