/*
 * Gets an OAuth client-credentials access token and caches it for every instance. LoginAsync reads
 * the token endpoint from the discovery document at the configured authentication URL, then
 * requests a token with the configured client id, secret and scope. Settings and token live in
 * static fields, so constructing another instance replaces the settings used by all of them.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using IdentityModel.Client;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class IdentityServerLoginManager : ILoginManager
    {
        /// <summary>
        /// Shared by all instances. LoginAsync sets it on success and clears it to null when the
        /// token request fails or an exception is thrown.
        /// </summary>
        private static Token _currentToken;
        /// <summary>
        /// Static, so the most recent constructor call decides which server and credentials every
        /// instance uses.
        /// </summary>
        private static IdentityServerSettings _serverSettings;
        public Token CurrentToken { get => _currentToken; set => _currentToken = value; }

        public IdentityServerLoginManager(IdentityServerSettings serverSettings)
        {
            _serverSettings = serverSettings;
        }

        public async Task<LoginResponse> LoginAsync()
        {
            try
            {
                // Retrieve all endpoints from remote provider
                var httpClient = new HttpClient();
                var disco = await httpClient.GetDiscoveryDocumentAsync(_serverSettings.AuthenticationEndpoint);
                if (disco.IsError)
                {

                    // Discovery error
                    Console.WriteLine(disco.Error);

                    return new LoginResponse() { IsSuccess = false, ErrorMessage = "BMT:Could not discover authorization endpoint from URL" };
                }

                var tokenResponse = await httpClient.RequestClientCredentialsTokenAsync(new ClientCredentialsTokenRequest
                {
                    Address = disco.TokenEndpoint,
                    ClientId = _serverSettings.ClientId,
                    ClientSecret = _serverSettings.ClientSecret,
                    Scope = _serverSettings.Scope
                });

                // On a token error the cached token is cleared and an empty LoginResponse is
                // returned with no error message, unlike the discovery failure above.
                if (tokenResponse.IsError)
                {
                    // Set token to null
                    CurrentToken = null;

                    return new LoginResponse();
                }
                else
                {
                    // Cache result of access token and details in current token static property
                    CurrentToken = new Token()
                    {
                        AccessToken = tokenResponse.AccessToken,
                        RefreshToken = tokenResponse.RefreshToken,
                        ExpiresIn = tokenResponse.ExpiresIn,
                        TokenType = tokenResponse.TokenType,
                        ClaimedAt = DateTime.Now
                    };

                    return new LoginResponse { IsSuccess = true, Token = CurrentToken };
                }
            }
            catch (Exception ex)
            {
                // The cached token is cleared before the exception propagates, so no stale token
                // is left behind.
                CurrentToken = null;

                // Rethrow
                throw ex;
            }
        }

    }
}
