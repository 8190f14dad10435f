/*
 * Describes one card with its type, quantity, an optional person with inventory details, and a
 * flag marking it as new.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class CardDto
    {
        public CardType Type { get; set; }
        public int Quantity { get; set; }
        public PersonDto Person { get; set; }
        public InventoryPersonDto InventoryPersonDetails { get; set; }
        public bool IsNew { get; set; }

        /// <summary>
        /// Coin is 1, so Diamond is 2 and Person is 3; the capitalised names and PersonCard are
        /// aliases, and a default zero value matches no member.
        /// </summary>
        public enum CardType
        {
            Coin = 1,
            Diamond,
            Person,
            COIN = Coin,
            DIAMOND = Diamond,
            PERSON = Person,
            PersonCard = Person,
            Gems = 4,
            Priority = 5
        }
    }
}
