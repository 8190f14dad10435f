/*
 * Builds each outgoing request's Authorization header from the login manager's current token, then
 * sends it through the base handler. On a 401, when a login manager is present, it logs in,
 * refreshes the header and resends once. A 408 or 504 response repeats the whole pass, up to five
 * passes, and the last response received is returned.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;
using System.Net.Http.Headers;
using System.Threading;
using Polly;
using Polly.Retry;
using Talvoto.BeatMyTeam.Services.Interfaces;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class CustomHttpClientHandler : HttpClientHandler
    {
        /// <summary>
        /// May be null when the parameterless constructor is used; then no header is set and 401
        /// responses are returned unchanged.
        /// </summary>
        private ILoginManager _loginManager;
        private const int MaxRetries = 5;

        public CustomHttpClientHandler() { }
        public CustomHttpClientHandler(ILoginManager loginManager) 
        {
            _loginManager = loginManager;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            int retries = 0;
            HttpResponseMessage response = null;

            

            SetToken(request, _loginManager?.CurrentToken);
            while(retries < MaxRetries)
            { // Retry Policy
                response = await base.SendAsync(request, cancellationToken);
               if (response.StatusCode == HttpStatusCode.Unauthorized && _loginManager != null) 
               { // Unauthorized/Need new Token
                    await _loginManager.LoginAsync();
                    // Retry
                    SetToken(request, _loginManager.CurrentToken);
                    response = await base.SendAsync(request, cancellationToken); 
               }
                if (response.StatusCode == HttpStatusCode.RequestTimeout || response.StatusCode == HttpStatusCode.GatewayTimeout)
                { 
                    // After five timeout responses in a row the loop ends and the fifth one is
                    // returned.
                    retries++;
                    continue; // Retry
                } 
                break;
            }
            return response;
        }

        protected virtual void SetToken(HttpRequestMessage request, Talvoto.BeatMyTeam.API.DTOs.Shared.Token token) 
        {
            // A null token leaves any existing Authorization header as it is.
            if (token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue(token.TokenType, token.AccessToken);
            }
        }
    }
}
