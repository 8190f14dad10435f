/*
 * Holds an access and refresh token pair with type, claim time and lifetime in seconds.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{

    public class Token
    {
        public DateTime ClaimedAt { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public long ExpiresIn { get; set; }
        public string TokenType { get; set; }

        /// <summary>
        /// Adds ExpiresIn seconds to ClaimedAt on each read; e.g. claimed at 10:00:00 with 3600
        /// gives 11:00:00.
        /// </summary>
        public DateTime ExpiredAt => ClaimedAt.AddSeconds(ExpiresIn);
    }
}
