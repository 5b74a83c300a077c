using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void Scene0StartsTheBootObjectsAndLogsIn()
		{
			EngineHost.LoadFirstScene();
			Assert.Equal("Boot", SceneManager.GetActiveScene().name);
			RunUntil(() => PlayFabClientAPI.IsClientLoggedIn(), 200);
			Assert.True(PlayFabClientAPI.IsClientLoggedIn());
			Assert.True(CloudSaver.Instance.IsConnectedToPlayfab);
		}
	}
}
