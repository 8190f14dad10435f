/*
 * Groups an authentication endpoint with a client id, client secret and scope as plain settings
 * values.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class IdentityServerSettings
    {
        public string AuthenticationEndpoint { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Scope { get; set; }
    }
}
