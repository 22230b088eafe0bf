/*
 * Tests the string encryption, the MD5 helper and the token service of the security library with
 * xUnit facts and theories. A static credential lookup knows one user, returns null for any other
 * name and throws for one name, so the same constructor argument drives success, mismatch and
 * store failure. ReleaseToken logs that user in and asserts success, and most service tests start
 * from it. A nested subclass reaches the service's protected expiration field and cleaner timer:
 * one test lets the real timer fire quickly, and another calls the cleaner handler directly.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using Braranex.SDK.Security;
using Braranex.SDK.Security.Authentication;
using Xunit;

namespace Braranex.Tests
{
	public class SecurityTests
	{
		/// <summary>
		/// Minimal IAuthenticationCredentials that Lookup returns for its one known user.
		/// </summary>
		class Credentials : IAuthenticationCredentials
		{
			public string Username { get; set; }
			public string Password { get; set; }
		}

		/// <summary>The service with its cleaner reachable: expiration and timer interval set by the test.</summary>
		class CleanableService : TokenAuthenticationService
		{
			/// <summary>
			/// expirationHours goes into the base class's protected _tokenExpiration and
			/// cleanerInterval into the cleaner timer's Interval, both after the base constructor
			/// has run.
			/// </summary>
			public CleanableService(Func<string, IAuthenticationCredentials> getCredentials, int expirationHours, double cleanerInterval)
				: base(getCredentials)
			{
				_tokenExpiration = expirationHours;
				tokenCleaner.Interval = cleanerInterval;
			}

			/// <summary>
			/// Runs one cleaner pass at once on the test thread by calling the elapsed handler with
			/// a null sender and null arguments, without waiting for the timer.
			/// </summary>
			public void Clean()
			{
				tokenCleaner_Elapsed(null, null);
			}
		}

		/// <summary>
		/// "boom" throws to act as a failing credential store; one user name gets fixed
		/// credentials; any other name, including empty and null, gets null.
		/// </summary>
		static IAuthenticationCredentials Lookup(string userName)
		{
			if (userName == "boom")
			{
				throw new InvalidOperationException("store down");
			}
			return userName == "mario" ? new Credentials { Username = "mario", Password = "segreta" } : null;
		}

		static string ReleaseToken(TokenAuthenticationService service)
		{
			string token;
			Assert.True(service.Authenticate("mario", "segreta", out token));
			return token;
		}

		#region Cryptography

		/// <summary>
		/// Covers a short ASCII text and a longer one with accented letters and non-Latin
		/// characters, so multi-byte UTF-8 input must round-trip; the ciphertext must also differ
		/// from the plain text.
		/// </summary>
		[Theory]
		[InlineData("hello")]
		[InlineData("città è, più lungo di un blocco: ☃ 東京")]
		public void EncryptThenDecryptWithSameKeyGivesTextBack(string text)
		{
			string encrypted = Cryptography.EncryptString(text, "chiave");

			Assert.NotEqual(text, encrypted);
			Assert.Equal(text, Cryptography.DecryptString(encrypted, "chiave"));
		}

		/// <summary>
		/// A wrong key may throw CryptographicException or decrypt to other text; null records the
		/// throw, so either outcome passes as long as the original text does not come back.
		/// </summary>
		[Fact]
		public void DecryptWithAnotherKeyDoesNotGiveTextBack()
		{
			string encrypted = Cryptography.EncryptString("città è", "chiave");
			string decrypted;
			try
			{
				decrypted = Cryptography.DecryptString(encrypted, "altra");
			}
			catch (CryptographicException)
			{
				decrypted = null;
			}

			Assert.NotEqual("città è", decrypted);
		}

		/// <summary>
		/// Empty input gives null in both directions, not an empty string.
		/// </summary>
		[Fact]
		public void EmptyTextEncryptsAndDecryptsToNull()
		{
			Assert.Null(Cryptography.EncryptString(string.Empty, "chiave"));
			Assert.Null(Cryptography.DecryptString(string.Empty, "chiave"));
		}

		[Fact]
		public void GetHashMD5OfTextIsLowerHexOfUtf8Bytes()
		{
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Cryptography.GetHashMD5("abc"));
		}

		#endregion

		#region TokenAuthenticationService

		/// <summary>
		/// A token must be 32 upper-case hex characters and valid right after release, and a second
		/// login by the same user must get a different token.
		/// </summary>
		[Fact]
		public void AuthenticateWithRightPasswordReleasesValidToken()
		{
			TokenAuthenticationService service = new TokenAuthenticationService(Lookup);

			string token = ReleaseToken(service);

			Assert.Matches("^[0-9A-F]{32}$", token);
			Assert.True(service.CheckTokenValidity(token));
			Assert.NotEqual(token, ReleaseToken(service));
		}

		/// <summary>
		/// A wrong password, a null password, an unknown user, a lookup that throws, and an empty
		/// or null user name must all return false with a null out token; the throwing case
		/// requires Authenticate to contain the lookup failure.
		/// </summary>
		[Theory]
		[InlineData("mario", "sbagliata")]
		[InlineData("mario", null)]
		[InlineData("luigi", "segreta")]
		[InlineData("boom", "segreta")]
		[InlineData("", "segreta")]
		[InlineData(null, "segreta")]
		public void AuthenticateWithoutMatchingCredentialsReleasesNoToken(string userName, string password)
		{
			TokenAuthenticationService service = new TokenAuthenticationService(Lookup);
			string token;

			Assert.False(service.Authenticate(userName, password, out token));
			Assert.Null(token);
		}

		/// <summary>
		/// A token is released first so the store is not empty; an unissued token of the right
		/// shape, an empty string and null must all be rejected.
		/// </summary>
		[Theory]
		[InlineData("00000000000000000000000000000000")]
		[InlineData("")]
		[InlineData(null)]
		public void CheckTokenValidityIsFalseForTokenNotReleased(string token)
		{
			TokenAuthenticationService service = new TokenAuthenticationService(Lookup);
			ReleaseToken(service);

			Assert.False(service.CheckTokenValidity(token));
		}

		[Fact]
		public void TryToDisposeTokenRemovesItAndRaisesTokenRemoved()
		{
			TokenAuthenticationService service = new TokenAuthenticationService(Lookup);
			string token = ReleaseToken(service);
			string other = ReleaseToken(service);
			List<string> removed = new List<string>();
			// Attached after both releases, so the list records only removals.
			service.TokenRemoved += (s, e) => removed.Add(e.TokenID);

			Assert.True(service.TryToDisposeToken(token));
			// Disposing the same token again and disposing an unknown one must raise no further
			// event: the list holds just the first token, and the other token stays valid.
			service.TryToDisposeToken(token);
			service.TryToDisposeToken("00000000000000000000000000000000");

			Assert.Equal(new[] { token }, removed);
			Assert.False(service.CheckTokenValidity(token));
			Assert.True(service.CheckTokenValidity(other));
		}

		[Fact]
		public void CleanerTimerRemovesExpiredToken()
		{
			// A zero-hour expiration makes any token expired at the next pass, and the short
			// interval lets the real timer fire; the test waits up to five seconds for the event.
			CleanableService service = new CleanableService(Lookup, 0, 50);
			using (ManualResetEventSlim removed = new ManualResetEventSlim())
			{
				service.TokenRemoved += (s, e) => removed.Set();
				string token = ReleaseToken(service);

				Assert.True(removed.Wait(TimeSpan.FromSeconds(5)));
				Assert.False(service.CheckTokenValidity(token));
			}
		}

		[Fact]
		public void CleanerKeepsTokenYoungerThanTokenExpiration()
		{
			// A twelve-hour expiration keeps a token released just now, and the long interval
			// keeps the timer idle during the test, so Clean is the only pass.
			CleanableService service = new CleanableService(Lookup, 12, 60000);
			string token = ReleaseToken(service);

			service.Clean();

			Assert.True(service.CheckTokenValidity(token));
		}

		#endregion
	}
}
