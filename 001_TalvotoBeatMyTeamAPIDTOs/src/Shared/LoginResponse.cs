/*
 * Reports a login's success flag, its token and an error message.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class LoginResponse
    {
        public Token Token { get; set; }
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
    }
}
