// The arenas' combat sounds (GG2WeaponAudio) and crowd (FansController), in a fight started from the map.
using System.Linq;
using BattleGenerator;
using DZ_RPG_Engine;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PrilaVo.Framework.Systems;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	/// <summary>
	/// Each test starts its own fight through StartFight and ends by asserting that the engine host
	/// logged no exception.
	/// </summary>
	public class BattleAudioTests : GameTest
	{
		static Human Player => TPCStaticActionListner.TPCHuman;

		// The program's start up to the map, then the first arena's fight.
		static void StartFight()
		{
			PastTheFirstTutorials();
			EngineHost.LoadFirstScene();
			// Waits for the Main scene, a GameManager and the province screen all at once, with
			// 2000 as the limit given to RunUntil.
			RunUntil(() => SceneManager.GetActiveScene().name == "Main" && GameManager.Instance != null && UI.CurrentScreen.ScreenType == ScreenTypes.province, 2000);
			EngineHost.Run(100);
			// Sets the arena directly, without the map's triggers; the as cast leaves null if the
			// profile is not an arena.
			StaticBattleGenerator.CurrentArena = EntityProfilesDb.GetProfile(110) as ArenaProfileBase;
			UI.SwitchScreen(ScreenTypes.arena);
			EngineHost.Run(2);
			// Clicks through ExecuteEvents as a tap would, so a Button there still checks IsActive
			// and IsInteractable.
			ExecuteEvents.Execute(Host.Scenes.Screens[ScreenTypes.arena].transform.Find("Fight").gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
			RunUntil(() => GG2WaveSpawner.CurrentBattleController != null && Player != null && UI.CurrentScreen.ScreenType == ScreenTypes.fighting, 600);
		}

		// The player swings every 0.8 s until the condition holds.
		static void Swing(System.Func<bool> until)
		{
			// Attacks start on frames 0, 40, 80 and so on; after 4000 frames the assert below
			// fails if the condition never held.
			for (int i = 0; i < 4000 && !until(); i++)
			{
				if (i % 40 == 0)
				{
					Player.Actions.Attacks.SimpleAttack?.StartAction();
				}
				EngineHost.Frame();
			}
			Assert.True(until());
		}

		[Fact]
		public void ThePlayersSwingAndHitSoundTheProfilesClipsAtTheSoundVolume()
		{
			StartFight();
			GameManager.Instance.Audio.SoundVolume = 0.4f;
			string swing = null, hit = null;
			// The handler reads the last clip at the moment its event is raised, so it sees the
			// attack's sound only if that sound was played first; events from other attackers keep
			// the stored value.
			TPCGlobalEventSystem.OnStartAttack += a => swing = a.MasterObject == Player ? AudioSource.lastClipPlayedAtPoint.name : swing;
			TPCGlobalEventSystem.OnDamage += (d, target) => hit = d.Source == Player ? AudioSource.lastClipPlayedAtPoint.name : hit;
			Swing(() => hit != null);
			Assert.StartsWith("PlayerSwing", swing);
			Assert.StartsWith("PlayerHit", hit);
			// Only the latest PlayClipAtPoint volume is checked, which here belongs to the hit.
			Assert.Equal(0.4f, AudioSource.lastVolumePlayedAt);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheCrowdCheersAtAHit()
		{
			StartFight();
			AudioSource crowd = Object.FindObjectOfType<FansController>().GetComponent<AudioSource>();
			Assert.False(crowd.isPlaying);
			Swing(() => crowd.isPlaying);
			Assert.Contains(crowd.clip.name, new[] { "Cheer", "Roar" });
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AKickSoundsThePushHitOnTheTargetAndASwordWithoutHitSoundsStillSoundsTheBody()
		{
			StartFight();
			RunUntil(() => InteractiveObject.GetAll().Any(o => o is Human && o != Player), 600);
			InteractiveObject mob = InteractiveObject.GetAll().First(o => o is Human && o != Player);
			// OnDamage is raised directly with a kick from the player, so the sound comes from
			// damage handling alone.
			TPCGlobalEventSystem.OnDamage(new DamageParameters(TPCActionAttack.AttackTypes.kick, Player, null, mob, 5f, Vector3.zero, Vector3.zero, false), mob);
			Assert.Equal("PlayerHitPush", AudioSource.lastClipPlayedAtPoint.name);
			Assert.Equal(mob.ObjTransform.position, AudioSource.lastPointPlayedAt);

			// Profile 200's hit sounds are emptied in place; the finally block restores them even
			// if the assert throws.
			var sounds = ((WeaponProfileBase)EntityProfilesDb.GetProfile(200)).Weapon.HitSounds;
			var kept = sounds.ToList();
			sounds.Clear();
			try
			{
				TPCGlobalEventSystem.OnDamage(new DamageParameters(TPCActionAttack.AttackTypes.fastAttack, Player, null, mob, 5f, Vector3.zero, Vector3.zero, false), mob);
				// With the weapon's list empty, the body's light hit sound is played.
				Assert.Equal("PlayerHitLight", AudioSource.lastClipPlayedAtPoint.name);
			}
			finally
			{
				sounds.AddRange(kept);
			}
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
