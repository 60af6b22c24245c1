// Stand-in for the sign-in service (Unity's Social API and Google Play Games): nobody is ever signed in.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser { get; } = new LocalUser();
	}

	public class LocalUser
	{
		/// <summary>Never signs in: the callback is told false.</summary>
		public void Authenticate(Action<bool> callback) { callback(false); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement { }
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static void Activate() { }
	}
}
