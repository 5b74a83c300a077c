// Stand-in for UnityEngine's Social with its local user (UnityEngine.SocialPlatforms): nobody is signed in to a game centre here.
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public string id { get; set; } = string.Empty;
		public string userName { get; set; } = string.Empty;
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new SocialPlatforms.Impl.LocalUser();
	}
}
