/*
 * Returns the outcome of a login as a state plus a profile; the profile carries both a string Id
 * and a numeric UserId, an app token, a numeric provider and a culture.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class LoginResultDto
    {
        public LoginState LoginState { get; set; }
        public LoginProfile LoginProfile { get; set; }
    }

    public class LoginProfile
    {
        public string Id { get; set; }
        public long UserId { get; set; }
        public string FullName { get; set; }
        public string ImageUrl { get; set; }
        public string AppToken { get; set; }
        public long Provider { get; set; }
        public string Culture { get; set; }
    }
}
