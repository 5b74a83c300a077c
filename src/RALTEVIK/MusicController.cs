/*
 * Swaps the music on each scene load. The scenes named Main and UI get the menu theme, restarted
 * only when another clip is loaded, and any other scene gets the first sound of the current
 * arena's music.
 */
using BattleGenerator;
using PeldaTia;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RALTEVIK
{
	public class MusicController : MonoBehaviour
	{
		[SerializeField]
		private AudioClip menuTheme;

		private void Awake()
		{
			SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
		}

		private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode arg1)
		{
			if (scene.name == "Main" || scene.name == "UI")
			{	
				if (GameManager.Instance.Audio.MusicPlayer.clip == menuTheme)
				{
					return;
				}

				GameManager.Instance.Audio.MusicPlayer.clip = menuTheme;
				GameManager.Instance.Audio.MusicPlayer.Play();
			}
			else
			{
				var arena = StaticBattleGenerator.CurrentArena;
				// Each link is checked, so an arena without a usable sound leaves the current clip
				// playing.
				if (arena != null && arena.Model.Music != null && arena.Model.Music.Sounds.Count > 0 && arena.Model.Music.Sounds[0].Second != null)
				{
					GameManager.Instance.Audio.MusicPlayer.clip = arena.Model.Music.Sounds[0].Second;
					GameManager.Instance.Audio.MusicPlayer.Play();
				}
			}
		}
	}
}
