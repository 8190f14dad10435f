/*
 * Keeps the user's profile, registration model and settings as JSON strings in Xamarin.Essentials
 * secure storage, each under its own key, and caches each deserialized object after its first
 * read. Save methods serialize and write, then clear all three caches. The next property read then
 * reloads whatever storage now holds, not the object that was passed in. Loads yield null when a
 * key is missing or empty, and settings saves merge the given values with the stored ones.
 */
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class UserProfileService
    {
        private const string _USERPROFILE = "UserProfile";
        private const string _SETTINGS = "UserSetting";
        private const string _USERREGISTERMODEL = "UserRegisterModel";
        private UserInfoModel _userInfoViewModel;
        private RegisterModel _userRegisterModel;
        private UserSettingsModel _userSettingsModel;

        /// <summary>
        /// Loads lazily and blocks on the async read with .Result, so first access on the UI thread
        /// waits for secure storage; the reads resume off the caller's thread, so that wait cannot
        /// deadlock. A null result is not cached, so every read retries until a profile is saved.
        /// </summary>
        public UserInfoModel CurrentProfile => _userInfoViewModel ?? (_userInfoViewModel = LoadProfile().Result);
        /// <summary>
        /// Uses the same lazy, blocking load as CurrentProfile, here for the settings key and on
        /// the next line for the register key.
        /// </summary>
        public UserSettingsModel CurrentSettings => _userSettingsModel ?? (_userSettingsModel = LoadSettings().Result);
        public RegisterModel UserRegisterModel => _userRegisterModel ?? (_userRegisterModel = LoadUserRegisterModel().Result);

        /// <summary>
        /// Clears all three caches even when only one key was written. The other two simply reload
        /// unchanged on their next access.
        /// </summary>
        private void ResetLocalData()
        {
            _userInfoViewModel = null;
            _userSettingsModel = null;
            _userRegisterModel = null;
        }

        /// <summary>
        /// Returns null for a missing or empty value. Malformed JSON throws from the Json.NET
        /// deserializer.
        /// </summary>
        private async Task<RegisterModel> LoadUserRegisterModel()
        {
            RegisterModel userProfile = null;

            var userProfileText = await SecureStorage.GetAsync(_USERREGISTERMODEL).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(userProfileText))
            {
                userProfile = JsonConvert.DeserializeObject<RegisterModel>(userProfileText);
            }

            return userProfile;
        }

        private async Task<UserInfoModel> LoadProfile()
        {
            UserInfoModel userProfile = null;

            var userProfileText = await SecureStorage.GetAsync(_USERPROFILE).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(userProfileText))
            {
                userProfile = JsonConvert.DeserializeObject<UserInfoModel>(userProfileText);
            }

            return userProfile;
        }

        private async Task<UserSettingsModel> LoadSettings()
        {
            UserSettingsModel userSettings = null;

            var userSettingsText = await SecureStorage.GetAsync(_SETTINGS).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(userSettingsText))
            {
                userSettings = JsonConvert.DeserializeObject<UserSettingsModel>(userSettingsText);
            }

            return userSettings;
        }

        /// <summary>
        /// Writes to the Xamarin.Forms Application.Current.Properties dictionary, not to secure
        /// storage. Get reads the same dictionary and returns null for an absent key.
        /// </summary>
        private void Save(string key, object value)
        {
            Application.Current.Properties[key] = value;
        }

        private object Get(string key)
        {
            if (Application.Current.Properties.ContainsKey(key))
            {
                return Application.Current.Properties[key];
            }

            return null;
        }

        /// <summary>
        /// A null profile is ignored: nothing is written and the caches are left as they are.
        /// </summary>
        public async Task SaveProfile(UserInfoModel profile)
        {
            if(profile != null)
            {
                var profileJsonString = JsonConvert.SerializeObject(profile);
                await SecureStorage.SetAsync(_USERPROFILE, profileJsonString);
                ResetLocalData();
            }
        }

        public async Task SaveRegisterModel(RegisterModel profile)
        {
            if (profile != null)
            {
                var profileJsonString = JsonConvert.SerializeObject(profile);
                await SecureStorage.SetAsync(_USERREGISTERMODEL, profileJsonString);
                ResetLocalData();
            }
        }

        /// <summary>
        /// Only the profile key is removed; settings and the register model stay in storage. When
        /// no profile is stored, the caches are left alone.
        /// </summary>
        public async Task RemoveProfile()
        {
            var userProfileText = await SecureStorage.GetAsync(_USERPROFILE);
            if (userProfileText != null)
            {
                SecureStorage.Remove(_USERPROFILE);
                ResetLocalData();
            }
        }

        /// <summary>
        /// Each null argument keeps the stored value, read through CurrentSettings, so settings
        /// must already exist unless all three arguments are given. Example: SaveSettings(isMusic:
        /// false) keeps the stored FTUE step and sound effects flag and turns music off.
        /// </summary>
        public async Task SaveSettings(bool? isSfx = null, bool? isMusic = null, FTUESteps? ftueStep = null)
        {
            var newSettings = new UserSettingsModel
            {
                FTUEStep = ftueStep ?? CurrentSettings.FTUEStep,
                IsSFx = isSfx ?? CurrentSettings.IsSFx,
                IsMusic = isMusic ?? CurrentSettings.IsMusic
            };
            var settingsJsonString = JsonConvert.SerializeObject(newSettings);
            await SecureStorage.SetAsync(_SETTINGS, settingsJsonString);
            ResetLocalData();
        }

        /// <summary>
        /// Needs an existing profile, because the culture is set on it before the whole profile is
        /// saved back.
        /// </summary>
        public async Task SetUserProfileCulture(string culture)
        {
            var profile = CurrentProfile ?? LoadProfile().Result;
            profile.Culture = culture;

            await SaveProfile(profile);
        }

        /// <summary>
        /// Builds a profile that is not yet stored, with a fresh random GUID on each call and the
        /// configured default culture. It is written only if passed to SaveProfile.
        /// </summary>
        public static UserInfoModel GenerateGuestProfile()
        {
            return new UserInfoModel
            {
                ApplicationUserId = Guid.NewGuid().ToString(),
                Culture = App.ConfigurationSettings.BeatMyTeamService.DefaultCulture
            };
        }
    }
}
