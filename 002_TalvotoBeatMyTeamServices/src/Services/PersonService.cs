/*
 * Looks up one person by optaId through the core REST service with a single GET.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System.Threading.Tasks;


namespace Talvoto.BeatMyTeam.Services.Services
{
    public class PersonService : ServiceBase, IPersonService
    {
        public PersonService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<PersonDto> GetPersonByOptaId(string optaId)
        {
            // optaId is a string inserted as given, so an id of abc gives persons/opta/abc.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, $"persons/opta/{optaId}"));
            return await GetAsync<PersonDto>(requestUri);
        }
    }
}
