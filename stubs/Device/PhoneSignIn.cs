// Stand-in for the phone's account sign-in (Google, Facebook, the store's account), which the app gets
// through the DependencyService as ISocialSignIn. No account is on the phone unless a test puts one there:
// without it every sign-in answers null (unavailable). With one, the sign-in answers that account for the
// asked provider.
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Models;
using Xamarin.Forms;

[assembly: Dependency(typeof(Talvoto.BeatMyTeam.PhoneStandIn.PhoneSignIn))]

namespace Talvoto.BeatMyTeam.PhoneStandIn
{
    public sealed class PhoneSignIn : ISocialSignIn
    {
        /// <summary>The account on the phone (its id, name, e-mail and photo); none by default.</summary>
        public static RegisterModel Account { get; set; }

        public Task<RegisterModel> SignInAsync(LoginProvider provider)
        {
            var account = Account;
            if (account == null)
                return Task.FromResult<RegisterModel>(null);

            return Task.FromResult(new RegisterModel
            {
                FirstName = account.FirstName,
                LastName = account.LastName,
                Email = account.Email,
                PhotoUrl = account.PhotoUrl,
                Culture = account.Culture,
                ExternalUserId = account.ExternalUserId,
                ExternalProvider = provider.ToString(),
                ProviderTypeId = (long)provider
            });
        }
    }
}
