// Stand-in for the game's server: its OAuth side. Serves the discovery document and key set at the
// authentication endpoint, a client-credentials token endpoint that checks the client id, secret
// and scope of the settings, and turns away every REST API call that lacks a bearer token it
// issued (401), so the client's log-in path runs.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Talvoto.BeatMyTeam.Server
{
    public class Auth
    {
        /// <summary>Path bases of the REST APIs that need a token.</summary>
        public static readonly string[] ApiBases =
        {
            "/coreapi", "/shopapi", "/packsapi", "/friendsapi", "/contestsapi", "/missionsapi",
            "/userprofileapi", "/leaderboardsapi", "/adsapi", "/collectiblesapi", "/api"
        };

        private const int TokenLifetimeSeconds = 3600;
        private readonly ServerSettings _settings;
        private readonly ConcurrentDictionary<string, DateTime> _tokens = new ConcurrentDictionary<string, DateTime>();
        private readonly string _keyId = Guid.NewGuid().ToString("N");
        private readonly RSAParameters _key;

        public Auth(ServerSettings settings)
        {
            _settings = settings;
            using var rsa = RSA.Create(2048);
            _key = rsa.ExportParameters(false);
        }

        public void Map(WebApplication app)
        {
            var basePath = ServerSettings.PathOf(_settings.AuthenticationEndpoint);

            app.Use(async (context, next) =>
            {
                if (IsApiPath(context.Request.Path) && !HasValidToken(context.Request))
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    context.Response.Headers.WWWAuthenticate = "Bearer";
                    return;
                }
                await next();
            });

            app.MapGet(basePath + "/.well-known/openid-configuration", (HttpRequest request) =>
            {
                // The issuer is the authority the client asked, so it equals AuthenticationEndpoint.
                var issuer = $"{request.Scheme}://{request.Host}{request.PathBase}{basePath}";
                return Api.Json(new Dictionary<string, object>
                {
                    ["issuer"] = issuer,
                    ["jwks_uri"] = issuer + "/.well-known/openid-configuration/jwks",
                    ["authorization_endpoint"] = issuer + "/connect/authorize",
                    ["token_endpoint"] = issuer + "/connect/token",
                    ["scopes_supported"] = _settings.Scope.Split(' ', StringSplitOptions.RemoveEmptyEntries),
                    ["grant_types_supported"] = new[] { "client_credentials" },
                    ["response_types_supported"] = new[] { "token" },
                    ["token_endpoint_auth_methods_supported"] = new[] { "client_secret_basic", "client_secret_post" },
                    ["subject_types_supported"] = new[] { "public" },
                    ["id_token_signing_alg_values_supported"] = new[] { "RS256" }
                });
            });

            app.MapGet(basePath + "/.well-known/openid-configuration/jwks", () => Api.Json(new
            {
                keys = new[]
                {
                    new { kty = "RSA", use = "sig", alg = "RS256", kid = _keyId,
                          n = Base64Url(_key.Modulus), e = Base64Url(_key.Exponent) }
                }
            }));

            // Only the client-credentials grant is served; interactive sign-in is not.
            app.MapGet(basePath + "/connect/authorize", () => TokenError(400, "unsupported_response_type"));

            app.MapPost(basePath + "/connect/token", async (HttpRequest request) =>
            {
                var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
                if (form == null || form["grant_type"] != "client_credentials")
                    return TokenError(400, "unsupported_grant_type");

                var (clientId, clientSecret) = ClientCredentials(request, form);
                if (clientId != _settings.ClientId || clientSecret != _settings.ClientSecret)
                    return TokenError(401, "invalid_client");

                var allowed = _settings.Scope.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var asked = ((string)form["scope"] ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (asked.Any(s => !allowed.Contains(s)))
                    return TokenError(400, "invalid_scope");

                var token = Base64Url(RandomNumberGenerator.GetBytes(32));
                _tokens[token] = DateTime.UtcNow.AddSeconds(TokenLifetimeSeconds);
                return Results.Content(JsonConvert.SerializeObject(new
                {
                    access_token = token,
                    token_type = "Bearer",
                    expires_in = TokenLifetimeSeconds,
                    scope = string.Join(' ', asked.Length > 0 ? asked : allowed)
                }), "application/json");
            });
        }

        public static bool IsApiPath(PathString path) =>
            ApiBases.Any(b => path.StartsWithSegments(b, StringComparison.OrdinalIgnoreCase));

        private bool HasValidToken(HttpRequest request)
        {
            var header = (string)request.Headers.Authorization;
            if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return false;
            return _tokens.TryGetValue(header.Substring(7).Trim(), out var expires) && expires > DateTime.UtcNow;
        }

        /// <summary>Client id and secret from a Basic header (form-url-encoded parts) or from the form body.</summary>
        private static (string, string) ClientCredentials(HttpRequest request, IFormCollection form)
        {
            var header = (string)request.Headers.Authorization;
            if (header != null && header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                    var colon = pair.IndexOf(':');
                    if (colon >= 0)
                        return (Uri.UnescapeDataString(pair.Substring(0, colon).Replace('+', ' ')),
                                Uri.UnescapeDataString(pair.Substring(colon + 1).Replace('+', ' ')));
                }
                catch (FormatException)
                {
                }
                return (null, null);
            }
            return (form["client_id"], form["client_secret"]);
        }

        private static IResult TokenError(int status, string error) =>
            Results.Content(JsonConvert.SerializeObject(new { error }), "application/json", null, status);

        private static string Base64Url(byte[] bytes) =>
            Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
