// Stand-in for the PlayFab SDK (PlayFab, PlayFab.ClientModels): no PlayFab server is reachable, so a login reports an error.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId;
	}

	public class PlayFabError
	{
		public string GenerateErrorReport()
		{
			return "PlayFab: no PlayFab server is reachable";
		}
	}

	public static class PlayFabClientAPI
	{
		public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			errorCallback(new PlayFabError());
		}
	}
}

namespace PlayFab.ClientModels
{
	public class LoginWithGoogleAccountRequest
	{
		public string TitleId;
		public string ServerAuthCode;
		public bool? CreateAccount;
	}

	public class LoginResult
	{
		public string PlayFabId;
	}
}
