/*
 * Sign-up form data covering both password registration and registration through an external
 * provider, with that provider's user id and provider type.
 */
using DTOs = Talvoto.BeatMyTeam.API.DTOs;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class RegisterModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public string Culture { get; set; }
        public string PhotoUrl { get; set; }
        public string ExternalProvider { get; set; }
        public long ProviderTypeId { get; set; }
        public long PreferredCurrencyTypeId { get; set; }
        public string ExternalUserId { get; set; }
    }
}
