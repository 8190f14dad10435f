/*
 * Tracks pending edits to a deck as four id lists, persons and boosters each added or removed, so
 * the changes for one combination can be sent together. Adding an id records it as added and
 * cancels a matching removal; removing does the reverse.
 */
using System.Collections.Generic;
using System.Linq;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class DeckModel
    {
        public long CombinationId { get; set; }

        public List<long> AddedPerson { get; set; }

        public List<long> RemovedPerson { get; set; }

        public List<long> AddedBooster { get; set; }

        public List<long> RemovedBooster { get; set; }

        public DeckModel()
        {
            AddedPerson = new List<long>();
            RemovedPerson = new List<long>();
            AddedBooster = new List<long>();
            RemovedBooster = new List<long>();
        }

        /// <summary>
        /// Appends even if the id is already in AddedPerson, so repeated calls leave repeated
        /// entries; List.Remove drops only the first matching entry in RemovedPerson and does
        /// nothing when there is none.
        /// </summary>
        public void AddPerson(long id)
        {
            AddedPerson.Add(id);
            var removed = RemovedPerson.FirstOrDefault(p => p == id);
            if (removed == -1L) return;
            RemovedPerson.Remove(id);
        }

        public void RemovePerson(long id)
        {
            RemovedPerson.Add(id);
            var added = AddedPerson.FirstOrDefault(p => p == id);
            if (added == -1L) return;
            AddedPerson.Remove(id);
        }

        /// <summary>
        /// Same bookkeeping as AddPerson, applied to the two booster lists.
        /// </summary>
        public void AddBooster(long id)
        {
            AddedBooster.Add(id);
            var removed = RemovedBooster.FirstOrDefault(p => p == id);
            if (removed == -1L) return;
            RemovedBooster.Remove(id);
        }

        public void RemoveBooster(long id)
        {
            RemovedBooster.Add(id);
            var added = AddedBooster.FirstOrDefault(p => p == id);
            if (added == -1L) return;
            AddedBooster.Remove(id);
        }
    }
}
