/*
 * Issues random session tokens after checking a user's password through the credentials delegate
 * given to the constructor, and keeps every live token in a concurrent dictionary keyed by the
 * token string. The constructor starts a one-minute timer whose handler scans the dictionary and
 * removes tokens created more than TokenExpiration hours ago. CheckTokenValidity reports whether a
 * token is present and stamps its LastReleaseDate. TryToDisposeToken removes a token and raises
 * TokenRemoved, and the timer removes expired tokens through the same method, so handlers can run
 * on a timer thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Timers;

namespace Braranex.SDK.Security.Authentication
{
    //Definizioni per la sicurezza delle applicazioni web service derivate da questa libreria
    public class TokenAuthenticationService
    {
        public class TokenRemovedEventArgs : EventArgs
        {
            public TokenRemovedEventArgs(string tokenId)
            {
                TokenID = tokenId;
            }

            public string TokenID { get; set; }
        }

        /// <summary>
        /// Occurs when Token removed.
        /// </summary>
        public event EventHandler<TokenRemovedEventArgs> TokenRemoved;

        protected System.Timers.Timer tokenCleaner;

        protected ConcurrentDictionary<string, AuthorizationTokenData> _TokenList;

        /// <summary>
        /// Measured in hours against TotalHours since CreationDate; with 12, a token created at
        /// 08:00 UTC is removed by the first timer tick after 20:00 UTC.
        /// </summary>
        protected int _tokenExpiration = 12; //Numero di ore dopo il quale il token è scaduto

        public int TokenExpiration { get { return _tokenExpiration; } }
        /// <summary>
        /// Maps a user name to stored credentials; a null result or any exception it throws makes
        /// Authenticate return false.
        /// </summary>
        protected Func<string, IAuthenticationCredentials> _getCredentials;
        public TokenAuthenticationService(Func<string, IAuthenticationCredentials> getCredentials)
        {
            _TokenList = new ConcurrentDictionary<string, AuthorizationTokenData>();
            _getCredentials = getCredentials;
            // The interval is 60 * 1 * 1000 = 60,000 ms, so expired tokens can linger up to about
            // a minute past their limit.
            this.tokenCleaner = new Timer(60 * 1 * 1000);
            this.tokenCleaner.Elapsed += new ElapsedEventHandler(tokenCleaner_Elapsed);
            this.tokenCleaner.Start();
        }

        //Messo qui x star più affini alla classe Security
        public bool Authenticate(string userName, string password, out string releasedToken)
        {
            releasedToken = null;
            // IsEmpty treats null, empty and whitespace-only names alike, so none of them reach
            // the credentials lookup.
            if(userName.IsEmpty())
            {
                return false;
            }
            IAuthenticationCredentials credential = null;
            try
            {
                credential = _getCredentials(userName);
            }
            catch(Exception)
            {
            }
            if (credential == null)
            {
                return false;
            }
            if (credential.Password.Equals(password) == false)
            {
                return false;
            }
            //Controlliamo che il token generato non esista già
            AuthorizationTokenData tokenData = new AuthorizationTokenData(this.GenerateToken(userName));
            // Regenerates until the token is unused; if another thread adds the same token before
            // TryAdd, TryAdd fails and the login returns false instead of overwriting.
            while (_TokenList.ContainsKey(tokenData.Token))
            {
                tokenData = new AuthorizationTokenData(this.GenerateToken(userName));
            }
            if (_TokenList.TryAdd(tokenData.Token, tokenData) == false)
            {
                return false;
            }
            releasedToken = tokenData.Token;
            return true;
        }
        public bool CheckTokenValidity(string token)
        {
            if (token.IsEmpty())
            {
                return false;
            }
            // The cleaner looks only at CreationDate, so this timestamp does not extend a token's
            // lifetime.
            bool result = _TokenList.ContainsKey(token);
            if (result)
            {
                _TokenList[token].LastReleaseDate = DateTime.UtcNow;
            }
            return result;
        }

        /// <summary>
        /// Returns true for any non-empty token, whether or not it was present.
        /// </summary>
        public bool TryToDisposeToken(string token)
        {
            if (token.IsEmpty())
            {
                return false;
            }
            bool result = _TokenList.ContainsKey(token);
            if (result)
            {
                AuthorizationTokenData data;
                bool removed = _TokenList.TryRemove(token, out data);
                if (removed)
                {
                    // Raised only when this call's TryRemove succeeded, so two concurrent
                    // disposals of one token raise the event once.
                    this.OnTokenRemoved(token);
                }
            }
            return true;
        }


        /// <summary>
        /// Sixteen bytes from the cryptographic generator become 32 uppercase hex characters, e.g.
        /// bytes 0A FF give "0A-FF", then "0AFF".
        /// </summary>
        protected string GenerateToken(string userName)
        {
            byte[] randomBytes = new byte[16];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            string token = BitConverter.ToString(randomBytes).Replace("-", string.Empty).ToUpper();
            return token;
        }

        protected void OnTokenRemoved(string tokenId)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null handler.
            EventHandler<TokenRemovedEventArgs> handler = this.TokenRemoved;
            if (handler != null)
            {
                handler(this, new TokenRemovedEventArgs(tokenId));
            }
        }

        protected void tokenCleaner_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Expired tokens are collected first and removed afterwards through TryToDisposeToken,
            // so each one raises TokenRemoved.
            List<string> particapantsToRemove = new List<string>();
            foreach (AuthorizationTokenData tokenItem in this._TokenList.Values)
            {
                if (DateTime.UtcNow.Subtract(tokenItem.CreationDate).TotalHours > _tokenExpiration)
                {
                    particapantsToRemove.Add(tokenItem.Token);
                }
            }
            foreach (string tokenId in particapantsToRemove)
            {
                this.TryToDisposeToken(tokenId);
            }

        }
    }
}
