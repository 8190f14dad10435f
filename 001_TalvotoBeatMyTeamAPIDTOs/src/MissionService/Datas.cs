namespace Talvoto.BeatMyTeam.API.DTOs.MissionService
{
}
