// Stand-in for Unity's UnityEngine.Social (the Google Play sign-in service): signing in always fails here.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		sealed class NoSignIn : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser => this;
			public bool authenticated => false;

			public void Authenticate(Action<bool> callback)
			{
				callback(false);
			}
		}

		public static ISocialPlatform Active { get; set; } = new NoSignIn();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}

	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}
}
