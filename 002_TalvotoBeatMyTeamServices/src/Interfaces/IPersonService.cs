/*
 * Looks up one PersonDto asynchronously by its optaId string.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IPersonService
    {
        Task<PersonDto> GetPersonByOptaId(string optaId);
    }
}
