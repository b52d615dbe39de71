/*
 * Internal interface that provides an email, an access token and an ID token, and sets a rationale
 * string. The email can be returned directly or passed to a callback along with a status code.
 */
using System;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
	internal interface TokenClient {
		string GetEmail();
		void GetEmail (System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);
		string GetAccessToken();
		void GetIdToken (string serverClientId, System.Action<string> idTokenCallback);
		void SetRationale (string rationale);
	}
}
