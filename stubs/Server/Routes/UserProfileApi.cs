// Stand-in for the game's server: the routes under /userprofileapi (guest sign-in, e-mail and
// password log-in, social sign-in and sign-up). Each checks the app key of the settings.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class UserProfileApi
    {
        /// <summary>The body of loginsocial (the app's RegisterModel).</summary>
        public class RegisterModel
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Email { get; set; }
            public string Password { get; set; }
            public string Culture { get; set; }
            public string PhotoUrl { get; set; }
            public string ExternalProvider { get; set; }
            public long ProviderTypeId { get; set; }
            public string ExternalUserId { get; set; }
        }

        public static void Map(WebApplication app, State s, ServerSettings settings)
        {
            var g = app.MapGroup("/userprofileapi");

            g.MapGet("loginguest", (string guestid, string culture, string providerType, string appkey) =>
            {
                if (appkey != settings.AppKey || string.IsNullOrEmpty(guestid))
                    return Api.Json(Failed(LoginState.LoginFailed));
                lock (s.Sync)
                {
                    var u = s.Users.Values.FirstOrDefault(x => x.GuestId == guestid);
                    if (u == null)
                    {
                        u = s.NewUser();
                        u.GuestId = guestid;
                        u.Culture = string.IsNullOrEmpty(culture) ? u.Culture : culture;
                    }
                    return Api.Json(Success(u, (long)AuthProvider.Default));
                }
            });
            g.MapGet("login", (string username, string password, string appkey) =>
            {
                if (appkey != settings.AppKey)
                    return Api.Json(Failed(LoginState.LoginFailed));
                lock (s.Sync)
                {
                    var u = s.Users.Values.FirstOrDefault(x => x.Email != null && string.Equals(x.Email, username, StringComparison.OrdinalIgnoreCase));
                    return Api.Json(u == null ? Failed(LoginState.UserDoesNotExist)
                        : u.Password != password ? Failed(LoginState.LoginFailed)
                        : Success(u, (long)AuthProvider.Default));
                }
            });
            // Finds the user by the provider's id or the e-mail, or signs a new one up; with
            // userId the sign-in is linked to that (guest) user.
            g.MapPost("loginsocial", async (HttpRequest request, string appkey, long? userId) =>
            {
                var model = await Api.Read<RegisterModel>(request);
                if (appkey != settings.AppKey || model == null || (string.IsNullOrEmpty(model.ExternalUserId) && string.IsNullOrEmpty(model.Email)))
                    return Api.Json(Failed(LoginState.LoginFailed));
                lock (s.Sync)
                {
                    var u = userId.HasValue ? s.User(userId.Value)
                        : s.Users.Values.FirstOrDefault(x => !string.IsNullOrEmpty(model.ExternalUserId) && x.ExternalUserId == model.ExternalUserId && x.ExternalProvider == model.ExternalProvider)
                          ?? s.Users.Values.FirstOrDefault(x => !string.IsNullOrEmpty(model.Email) && string.Equals(x.Email, model.Email, StringComparison.OrdinalIgnoreCase));
                    if (u == null && userId.HasValue)
                        return Api.Json(Failed(LoginState.UserDoesNotExist));
                    if (u == null)
                    {
                        u = s.NewUser();
                        u.FirstName = model.FirstName;
                        u.LastName = model.LastName;
                        var fullName = string.Join(" ", new[] { model.FirstName, model.LastName }.Where(n => !string.IsNullOrEmpty(n)));
                        if (fullName.Length > 0)
                            u.Name = fullName;
                        u.ImageUrl = model.PhotoUrl ?? u.ImageUrl;
                        u.Culture = model.Culture ?? u.Culture;
                    }
                    u.Email ??= model.Email;
                    u.ExternalProvider = model.ExternalProvider ?? u.ExternalProvider;
                    u.ExternalUserId = model.ExternalUserId ?? u.ExternalUserId;
                    return Api.Json(Success(u, model.ProviderTypeId));
                }
            });
        }

        private static LoginResultDto Failed(LoginState state) => new LoginResultDto { LoginState = state };

        private static LoginResultDto Success(User u, long provider) => new LoginResultDto
        {
            LoginState = LoginState.LoginSuccessfull,
            LoginProfile = new LoginProfile { Id = u.AppUserId, UserId = u.Id, FullName = u.Name, ImageUrl = u.ImageUrl, AppToken = u.AppToken, Provider = provider, Culture = u.Culture }
        };
    }
}
