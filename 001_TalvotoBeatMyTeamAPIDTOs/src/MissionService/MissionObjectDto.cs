/*
 * Defines a mission: title, description, type, length, numeric goal and an ActionSite string whose
 * format is not defined here.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.MissionService
{
    public class MissionObjectDto
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public MissionTypes MissionType { get; set; }
        public MissionLengths MissionLength { get; set; }
        public int Goal { get; set; }
        public string ActionSite { get; set; } 
    }
} 
