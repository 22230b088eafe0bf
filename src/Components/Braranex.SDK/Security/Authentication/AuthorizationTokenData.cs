using System;

namespace Braranex.SDK.Security.Authentication
{
    /// <summary>
    /// A token released by TokenAuthenticationService, with its creation and last release dates (UTC).
    /// </summary>
    public class AuthorizationTokenData
    {
        public AuthorizationTokenData(string token)
        {
            Token = token;
            CreationDate = DateTime.UtcNow;
            LastReleaseDate = CreationDate;
        }

        public string Token { get; private set; }

        /// <summary>
        /// When the token was made (UTC): the cleaner removes it TokenExpiration hours later.
        /// </summary>
        public DateTime CreationDate { get; private set; }

        /// <summary>
        /// When the token was last checked (UTC).
        /// </summary>
        public DateTime LastReleaseDate { get; set; }
    }
}
