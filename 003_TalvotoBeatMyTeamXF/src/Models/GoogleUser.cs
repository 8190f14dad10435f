/*
 * Holds a Google account's name, email, picture address and id after sign-in.
 */
using System;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class GoogleUser
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public Uri Picture { get; set; }
        public string Id { get; set; }
    }
}
