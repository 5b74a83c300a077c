/*
 * Drives small scene tools, node canvases and the debug cheat panel directly and checks what each
 * changes. Standalone components are built on fresh GameObjects and run frame by frame with
 * EngineHost, while private fields are filled through Host.Scenes.Set. The cheat tests boot the
 * game with StartGame and then click the debug panel's rows or call the cheat components
 * themselves, checking currencies, items and quests afterwards.
 */
using System.Linq;
using System.Reflection;
using ManagableObjects;
using NodeEditorFramework;
using NodeEditorFramework.Standard;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

namespace Game.Tests
{
	public class ToolsTests : GameTest
	{
		// Runs a [ContextMenu] method, as the editor's menu does.
		static void ContextMenu(object target, string item)
		{
			// Searches public and non-public instance methods for the first whose ContextMenu
			// attribute has that menu item; First throws if none matches.
			target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(m => m.GetCustomAttribute<UnityEngine.ContextMenu>()?.menuItem == item).Invoke(target, null);
		}

		[Fact]
		public void SplatMapImporterWritesEachLayerFromAColourChannel()
		{
			Texture2D map = new Texture2D(4, 4);
			// Only pixel (1, 2) is given a colour, so its alphamap cell is the one the test
			// checks.
			map.SetPixel(1, 2, new Color(0.1f, 0.2f, 0.3f, 0.4f));
			TerrainData data = new TerrainData();
			data.SetAlphamapSize(4, 3);
			GameObject go = new GameObject("Terrain");
			go.AddComponent<Terrain>().terrainData = data;
			SplatMapImporter importer = go.AddComponent<SplatMapImporter>();
			Host.Scenes.Set(importer, "_splatMap", map);

			ContextMenu(importer, "Import Splat Map");

			// The alphamap is indexed [y, x, layer], so pixel x 1, y 2 is read at [2, 1]. Red,
			// green and blue land in layers 0, 1 and 2.
			float[,,] alpha = data.GetAlphamaps(0, 0, 4, 4);
			Assert.Equal(new[] { 0.1f, 0.2f, 0.3f }, new[] { alpha[2, 1, 0], alpha[2, 1, 1], alpha[2, 1, 2] });
			// The swapped cell [1, 2] stays 0, so the importer does not write x and y transposed.
			Assert.Equal(0f, alpha[1, 2, 0]);
		}

		[Fact]
		public void WaterfallScrollsItsTextureWithTime()
		{
			GameObject go = new GameObject("Waterfall");
			MeshRenderer renderer = go.AddComponent<MeshRenderer>();
			go.AddComponent<Waterfall_UV>().WF_speed = 0.5f;
			EngineHost.Run(50);
			// The texture's y offset must equal elapsed time times the 0.5 speed to four decimals;
			// the next check makes sure enough time passed for this to mean something.
			Assert.Equal(Time.time * 0.5f, renderer.material.GetTextureOffset("_MainTex").y, 4);
			Assert.True(Time.time > 0.9f);
		}

		[Fact]
		public void BeachWavesEmitOnlyAtPointsOnScreen()
		{
			GameObject cam = new GameObject("Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			ParticleSystem particles = new GameObject("Waves").AddComponent<ParticleSystem>();
			WaveBeachGenefator waves = particles.gameObject.AddComponent<WaveBeachGenefator>();
			Host.Scenes.Set(waves, "_particles", particles);
			// A spawn point at x 100, 10 ahead of the camera, falls outside the camera's view and
			// emits nothing over five frames.
			Host.Scenes.Set(waves, "_spawnPoints", new[] { new WaveBeachGenefator.SpawnPoint(new Vector3(100, 0, 10), Vector3.right, 0) });
			EngineHost.Run(5);
			Assert.Equal(0, particles.particleCount);

			// Moved to x 0, in front of the camera, the point has emitted five particles after
			// five more frames.
			Host.Scenes.Set(waves, "_spawnPoints", new[] { new WaveBeachGenefator.SpawnPoint(new Vector3(0, 0, 10), Vector3.right, 0) });
			EngineHost.Run(5);
			Assert.Equal(5, particles.particleCount);
		}

		[Fact]
		public void CalculationCanvasHasItsCalculatorAndFloatConnectionsCarryFloats()
		{
			CalculationCanvasType canvas = NodeCanvas.CreateCanvas<CalculationCanvasType>();
			// A new calculation canvas already has a CanvasCalculator traversal.
			Assert.IsType<CanvasCalculator>(canvas.Traversal);
			canvas.Traversal = null;
			// After the traversal is cleared, Validate creates another one bound to this same
			// canvas.
			canvas.Validate();
			Assert.Same(canvas, canvas.Traversal.nodeCanvas);
			FloatConnectionType floats = new FloatConnectionType();
			Assert.Equal(("Float", typeof(float)), (floats.Identifier, floats.Type));

			GraphCanvasType graph = NodeCanvas.CreateCanvas<GraphCanvasType>();
			graph.rootNode = ScriptableObject.CreateInstance<CountingNode>();
			// Traversing the whole graph calculates its single root node once.
			new GraphTraversal(graph).TraverseAll();
			Assert.Equal(1, ((CountingNode)graph.rootNode).Calculations);
		}

		public class CountingNode : Node
		{
			/// <summary>
			/// Counts Calculate calls; returning true reports the node as calculated.
			/// </summary>
			public int Calculations;

			public override bool Calculate()
			{
				Calculations++;
				return true;
			}
		}

		[Fact]
		public void AutoCamEasesTowardItsTarget()
		{
			GameObject target = new GameObject("Player");
			target.tag = "Player";
			target.transform.position = new Vector3(10, 0, 0);
			GameObject rig = new GameObject("Rig");
			GameObject pivot = new GameObject("Pivot");
			pivot.transform.SetParent(rig.transform, false);
			pivot.AddComponent<Cinemachine.CinemachineVirtualCamera>();
			AutoCamWithTargetGetter cam = rig.AddComponent<AutoCamWithTargetGetter>();
			// In its first frame the camera takes the object tagged Player as its target and moves
			// only part of the way from 0 toward x 10.
			EngineHost.Run(1);
			Assert.Same(target.transform, cam.Target);
			float first = rig.transform.position.x;
			Assert.True(first > 0 && first < 10);
			EngineHost.Run(200);
			// After 200 more frames it is at 10 when rounded to one decimal.
			Assert.Equal(10f, rig.transform.position.x, 1);
			Assert.Empty(EngineHost.Exceptions);
		}
	
		// The game started up to the main menu's map, where the debug objects live.
		static void StartGame()
		{
			EngineHost.LoadFirstScene();
			// Waits for both the Main scene and loaded player data, because the cheats read and
			// change that data.
			RunUntil(() => SceneManager.GetActiveScene().name == "Main" && PlayerDataManager.IsDataLoaded, 2000);
			EngineHost.Run(5);
		}

		static void Row(Transform window, string member, string value = null)
		{
			// Finds the row whose property-name label matches. A value is written to both the
			// input field and the toggle, the toggle being on only for "True", before update is
			// pressed; with no value the press alone invokes the member.
			ManagableDataUIItem row = window.GetComponentsInChildren<ManagableDataUIItem>().First(r => r.transform.Find("_propertyName").GetComponent<Text>().text == member);
			if (value != null)
			{
				row.transform.Find("_inputField").GetComponent<InputField>().text = value;
				row.transform.Find("_toggle").GetComponent<Toggle>().isOn = value == "True";
			}
			row.transform.Find("_updateButton").GetComponent<Button>().onClick.Invoke();
		}

		[Fact]
		public void DebugPanelListsTheObjectsAndItsCheatsSetAndCallTheirMembers()
		{
			StartGame();
			// Without DebugPanel(true) no debug canvas is present.
			Assert.False(GameObject.Find("[DebugCanvas]") != null, "hidden on a device");
			ManagableDataUI panel = Host.Scenes.DebugPanel(true);
			Assert.Single(Object.FindObjectOfType<ManagableObjectsManager>().Objects);
			panel.transform.Find("_openButton").GetComponent<Button>().onClick.Invoke();
			EngineHost.Frame();
			ManagableObjectUIItem item = panel.GetComponentInChildren<ManagableObjectUIItem>();
			Assert.Equal("[Cheats]", item.transform.Find("_gameObjectName").GetComponent<Text>().text);
			item.OnPointerClick(null);
			Transform window = panel.transform;
			// Clicking the [Cheats] entry lists one row per managed data entry on that object.
			Assert.Equal(GameObject.Find("[Cheats]").GetComponent<ManagableObject>().ManagableDatas.Count, window.GetComponentsInChildren<ManagableDataUIItem>().Length);

			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			// Count is set to 250 first, so AddSoft adds that amount; the first row then shows 250
			// as its current value.
			Row(window, "Count", "250");
			Row(window, "AddSoft");
			Assert.Equal(soft + 250, PlayerDataManager.GetCurrency(Currency.Soft));
			EngineHost.Frame();
			Assert.Equal("250", window.GetComponentsInChildren<ManagableDataUIItem>()[0].transform.Find("_currentValueText").GetComponent<Text>().text);

			Row(window, "Add");
			// After "Add" the avatar must be at level 4 with 1000 - 201 - 304 - 409, that is 86,
			// XP.
			Assert.Equal((4, 1000 - 201 - 304 - 409), (PlayerDataManager.GetPlayerAvatar().GetCurrentLevel(), PlayerDataManager.GetPlayerAvatar().GetXpCurrent()));

			Row(window, "NoDamage", "True");
			// Setting NoDamage to True must set HumanAdapter's private static NoDamageToPlayer
			// field.
			Assert.True((bool)typeof(AdapterRPGtoTPC.HumanAdapter).GetField("NoDamageToPlayer", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AddAllItemsGrantsEveryWeaponAndMergesTheDuplicates()
		{
			StartGame();
			MOAddAllItems cheat = Object.FindObjectOfType<MOAddAllItems>();
			// With Count 3, every weapon must end in a single slot of count 1 whose XP is at least
			// twice its fusion XP, so the two extra copies were fused in.
			cheat.Count = 3;
			cheat.AddWeapons();
			foreach (WeaponProfileBase weapon in EntityProfilesDb.GetProfiles<WeaponProfileBase>())
			{
				PeldaTia.Framework.Data.Properties.InventorySlotProperty slot = PlayerDataManager.GetPlayerAvatar().GetInventorySlot(weapon);
				Assert.Equal(1, slot.Second);
				Assert.True(slot.First.GetAllXp() >= 2 * weapon.Item.Fusion.FusionExp, weapon.name);
			}
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void CompleteQuestsCheatGrantsTheRewardsAndCompletesEveryActiveQuest()
		{
			// Skips the opening tutorials so quests can become active; the test waits up to 100
			// steps for one.
			PastTheFirstTutorials();
			StartGame();
			RunUntil(() => PlayerDataManager.ActiveQuests.Count > 0, 100);
			PrilaVo.Framework.Systems.QuestSystem.Quest quest = PlayerDataManager.ActiveQuests[0];
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			Object.FindObjectOfType<MOCompleteQuests>().Complete();
			// On the map, the quest's finish dialogue closes it at once.
			Assert.Equal(QuestStatus.RewardReceived, PlayerDataManager.GetQuestStatus(quest.QuestProfile.Id));
			Assert.True(PlayerDataManager.GetCurrency(Currency.Soft) > soft);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void RewardTestsRollTheRewardProfileAndAddWhatTheyRoll()
		{
			StartGame();
			GameObject go = new GameObject("RewardTests");
			go.AddComponent<RewardsTest>().Test();
			RewardItemCapTest cap = go.AddComponent<RewardItemCapTest>();
			// Rolling reward 65 twice must add 500 soft in total and leave one item 200 whose XP
			// of at least 20 shows that two copies were fused.
			Host.Scenes.Set(cap, "testRewardId", 65);
			Host.Scenes.Set(cap, "iterations", 2);
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			cap.Test();
			Assert.Equal(soft + 500, PlayerDataManager.GetCurrency(Currency.Soft));
			PeldaTia.Framework.Data.Properties.InventorySlotProperty gladius = PlayerDataManager.GetPlayerAvatar().GetInventorySlot(EntityProfilesDb.GetProfile(200) as ItemProfileBase);
			Assert.Equal(1, gladius.Second);
			Assert.True(gladius.First.GetAllXp() >= 20, "two copies fused");
		}
	}
}
