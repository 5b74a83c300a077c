/*
 * Exercises fights, movement, climbing, item pickup, AI jobs and the fight controls by building
 * characters in a scene and stepping the engine frame by frame through EngineHost. Most tests
 * build their scene with Pair, which fills a, b, swordA and swordB, or with PlayerAndMob, which
 * fills pc, mc, player, mob and controls. Those fields are read by the tests and by the Control
 * and Press helpers, so the builder has to run first. Tests start actions directly or through UI
 * events, then poll a condition with RunUntil inside a frame budget, or listen to
 * TPCGlobalEventSystem events. Many tests end by checking that EngineHost.Exceptions stayed empty.
 */
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using Host;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Units;
using PrilaVo.Framework.Systems;
using RALTEVIK.UI.fighting;
using RootMotion.FinalIK;
using TPC_Controller;
using TPC_Controller.AI;
using TPC_Controller.DZInteractiveObject;
using TPC_Controller.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test sets up its own characters through one of the two builders below; the fields only
	/// carry what that builder made to the test body and helpers.
	/// </summary>
	public class FightTests : GameTest
	{
		/// <summary>
		/// Pair sets a at the origin facing +z, and sets b the given distance ahead on z, turned
		/// 180° so the two face each other.
		/// </summary>
		Human a, b;
		/// <summary>
		/// The swords handed to a and b by Pair; the block test reads swordB's block power to
		/// predict the reduced damage.
		/// </summary>
		MeleeWeapon swordA, swordB;

		// Two characters from the built prefab on a ground, facing each other, each holding a sword (no RPG adapters).
		void Pair(float distance = 1.6f)
		{
			Characters.Ground();
			GameObject prefab = Characters.HumanPrefab();
			a = Characters.Spawn(prefab, Vector3.zero, Quaternion.identity);
			b = Characters.Spawn(prefab, new Vector3(0f, 0f, distance), Quaternion.Euler(0f, 180f, 0f));
			swordA = Characters.GiveWeapon(a, false);
			swordB = Characters.GiveWeapon(b, false);
			// Five frames run before the test acts, so each test starts from characters that have
			// already been updated.
			EngineHost.Run(5);
		}

		/// <summary>
		/// Returns the first active interaction of type T, or null when there is none; tests use
		/// the null result to tell that an interaction has ended.
		/// </summary>
		static T Interaction<T>(Human h) where T : Interaction
		{
			foreach (Interaction i in h.ActiveInteractions)
			{
				if (i is T t)
				{
					return t;
				}
			}
			return null;
		}

		/// <summary>
		/// Only the current state of animator layer 0 is checked, so a state that is still being
		/// blended into does not count yet.
		/// </summary>
		static bool InState(Human h, string state)
		{
			return h.Data.AnimatorTPC.GetCurrentAnimatorStateInfo(0).IsName(state);
		}

		[Fact]
		public void BuildsACharacterAndHandsOutItsActions()
		{
			Pair();
			Assert.NotNull(a.Actions.Moving.Move);
			Assert.NotNull(a.Actions.Moving.Dodge);
			Assert.NotNull(a.Actions.Moving.Jump);
			Assert.NotNull(a.Actions.Moving.RagdollToDead);
			Assert.NotNull(a.Actions.Attacks.SimpleAttack);
			Assert.NotNull(a.Actions.Attacks.AttackKick);
			Assert.NotNull(a.Actions.Attacks.BlockStart);
			// Same asserts that this is the same Rigidbody instance, not just an equal one.
			Assert.Same(a.Data.RigidbodyTPC, a.ObjTransform.GetComponent<Rigidbody>());
			Assert.Equal("RightHand", swordA.ObjTransform.parent.name);
			// HoldAnimationType is compared as an int, so the enum value is cast before comparing.
			Assert.Equal((int)HoldAnimationTypes.oneHandSword, a.Data.HoldAnimationType);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AnAttackHitsAndTheDamageInteractionResolvesIt()
		{
			Pair();
			DamageParameters hit = null;
			TPCGlobalEventSystem.OnDamage += (d, target) => hit = d;
			a.Actions.Attacks.SimpleAttack.StartAction();
			// Right after StartAction the animator still reports Idle; the attack state only shows
			// on a later frame.
			Assert.True(InState(a, "Idle"));
			RunUntil(() => hit != null, 100);
			Assert.Same(b, hit.Target);
			Assert.Equal(3f, hit.ValueDamag);
			Assert.NotNull(Interaction<DamageInteraction>(b));
			// While the attack runs, SimpleAttack reads null, meaning the action is not offered;
			// the next wait expects it back once b's damage interaction is gone.
			Assert.Null(a.Actions.Attacks.SimpleAttack);
			RunUntil(() => a.Actions.Attacks.SimpleAttack != null && Interaction<DamageInteraction>(b) == null, 200);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AKickKnocksTheTargetDownAndWaitsForItsCooldown()
		{
			Pair();
			DamageParameters push = null;
			TPCGlobalEventSystem.OnPush += (d, target) => push = d;
			a.Actions.Attacks.AttackKick.StartAction();
			// The kick is withdrawn as soon as it starts; it is still missing 100 frames later and
			// comes back only after a further wait, which is its cooldown.
			Assert.Null(a.Actions.Attacks.AttackKick);
			RunUntil(() => push != null, 100);
			Assert.True(Interaction<DamageInteraction>(b).InFalling);
			// While b is knocked down it is not offered a simple attack.
			Assert.Null(b.Actions.Attacks.SimpleAttack);
			EngineHost.Run(100);
			Assert.Null(a.Actions.Attacks.AttackKick);
			RunUntil(() => a.Actions.Attacks.AttackKick != null, 100);
		}

		[Fact]
		public void ABlockFacingTheHitTakesItsPowerOffTheDamage()
		{
			Pair();
			EngineHost.Run(250);
			b.Actions.Attacks.BlockStart.StartAction();
			EngineHost.Run(2);
			Assert.NotNull(Interaction<BlockInteraction>(b));
			Assert.NotNull(b.Actions.Attacks.BlockStop);
			DamageParameters blocked = null;
			TPCGlobalEventSystem.OnDamage += (d, target) => blocked = d;
			// Both events write the same variable, so the wait ends whether the hit is reported as
			// damage or as a block.
			TPCGlobalEventSystem.OnBlock += (d, target) => blocked = d;
			a.Actions.Attacks.SimpleAttack.StartAction();
			RunUntil(() => blocked != null, 100);
			// The blocked damage is the raw 3 minus the sword's full block power; if MaxBlockPower
			// were 1, ValueDamag would be 2.
			Assert.Equal(3f - swordB.MaxBlockPower, blocked.ValueDamag);
			// Absorbing the hit drains swordB's block power to almost nothing.
			Assert.True(swordB.CurrentBlockPower < 0.1f);
			b.Actions.Attacks.BlockStop.StartAction();
			// BlockStop removes the block interaction within the same call, with no frame run in
			// between.
			Assert.Null(Interaction<BlockInteraction>(b));
		}

		[Fact]
		public void AHeavyAttackChargesAndIsLaunched()
		{
			Pair();
			a.Actions.Attacks.StartPrepering.StartAction();
			// Starting the charge adds a prepering interaction right away.
			Assert.NotNull(Interaction<AttackPreperingInteraction>(a));
			EngineHost.Run(2);
			a.Actions.Attacks.AttackHavy.StartAction();
			// Launching the heavy attack replaces the prepering interaction with an attack
			// interaction of type havyAttack.
			Assert.Null(Interaction<AttackPreperingInteraction>(a));
			Assert.Equal(TPCActionAttack.AttackTypes.havyAttack, Interaction<AttackInteraction>(a).AttackType);
			RunUntil(() => Interaction<DamageInteraction>(b) != null, 100);
		}

		[Fact]
		public void ADodgeMovesAwayUnlessSomethingIsInTheWay()
		{
			Pair();
			b.Actions.Moving.Dodge.OnDodge(Vector3.forward);
			// A negative ChanceToDodge on b's dodge interaction is how this test tells that the
			// dodge was blocked.
			Assert.True(Interaction<DodgeInteraction>(b).ChanceToDodge < 0f);
			a.Actions.Moving.Dodge.OnDodge(Vector3.back);
			// Once a's dodge starts, the action is withdrawn until the dodge interaction is gone.
			Assert.Null(a.Actions.Moving.Dodge);
			EngineHost.Run(30);
			// a starts at z 0, so being below -1 after 30 frames means it moved more than one unit
			// backward.
			Assert.True(a.ObjTransform.position.z < -1f);
			RunUntil(() => Interaction<DodgeInteraction>(a) == null && a.Actions.Moving.Dodge != null, 100);
		}

		[Fact]
		public void DeathGoesThroughTheRagdollAndTheCharacterStandsAgain()
		{
			Pair();
			// A move block is added before dying so the test can show that death clears it.
			a.MoveBlockes.Add(new TPCMoveBlock(b.ObjTransform, 1f, a));
			a.Actions.Moving.RagdollToDead.StartAction();
			EngineHost.Run(2);
			Assert.Equal(DataTPC.RagdollState.dead, a.Data.CurrentRagdollState);
			Assert.True(InState(a, "Death"));
			// The IK InteractionSystem is switched off while the character lies dead.
			Assert.False(a.ObjTransform.GetComponent<InteractionSystem>().enabled);
			Assert.Empty(a.MoveBlockes);
			Assert.Null(a.Actions.Attacks.SimpleAttack);
			a.Actions.Moving.RagdollToStand.StartAction();
			EngineHost.Run(2);
			Assert.Equal(DataTPC.RagdollState.standable, a.Data.CurrentRagdollState);
			Assert.NotNull(a.Actions.Attacks.SimpleAttack);
			// After standing, the full-body IK comes back on within 150 frames.
			RunUntil(() => a.ObjTransform.GetComponent<FullBodyBipedIK>().enabled, 150);
		}

		[Fact]
		public void JumpsAndGravityBringsTheCharacterBackToTheGround()
		{
			Pair();
			a.Actions.Moving.Jump.StartAction();
			// First the feet must leave the ground; the next wait then records the highest y
			// reached until they land again.
			RunUntil(() => !a.Data.isFootsOnGround, 50);
			float top = 0f;
			RunUntil(() => { top = Mathf.Max(top, a.ObjTransform.position.y); return a.Data.isFootsOnGround; }, 300);
			Assert.True(top > 0.5f);
			// After landing the character must come back down to ground height, below 0.01.
			RunUntil(() => a.ObjTransform.position.y < 0.01f, 50);
		}

		[Fact]
		public void AnAttackEndingInTheAirLeavesTheCharacterFreeToWalkAfterLanding()
		{
			// A distance of 20 keeps b out of reach, so the attack only plays out and hits nobody.
			Pair(20f);
			a.Data.RootMotionMode = false;
			a.Actions.Attacks.SimpleAttack.StartAction();
			// The jump starts while the attack is running, so the attack can end in the air or
			// after landing.
			a.Actions.Moving.Jump.StartAction();
			RunUntil(() => !a.Data.isFootsOnGround, 50);
			RunUntil(() => a.Data.isFootsOnGround, 300);
			RunUntil(() => Interaction<AttackInteraction>(a) == null, 300);
			EngineHost.Run(10);
			Vector3 from = a.ObjTransform.position;
			a.Actions.Moving.Move.ForwardAxis = 1f;
			EngineHost.Run(50);
			// Moving more than 2 units in 50 frames at full forward input shows that the finished
			// attack no longer holds the character in place.
			Assert.True(Vector3.Distance(from, a.ObjTransform.position) > 2f);
		}

		[Fact]
		public void TakesAWeaponFromTheGroundThroughTheHoldPath()
		{
			Pair();
			Transform shield = Object.Instantiate(Characters.WeaponBasePrefab(true), new Vector3(1.5f, 0f, 0f), Quaternion.identity).transform;
			MeleeWeapon item = new MeleeWeapon(1f, 1f, 1f, 0.5f, 90f, 5f, shield);
			// The scene object is tied to the item, so taking the item acts on this transform.
			shield.GetComponent<InteractiveObjectDestroyer>().IntrObject = item;
			// Of the interactions a can start on the item, the one that takes it into the left
			// hand is picked.
			Interaction take = a.GetPosibleInteractions(item).Find(i => ((TakeInteraction)i).TakingType == TakingTypes.inLeftHand);
			take.Start();
			RunUntil(() => HoldInteraction.GetCurrentTakingType(item) == TakingTypes.inLeftHand, 300);
			Assert.Equal("LeftHand", shield.parent.name);
			// While the shield is held, its collider is off.
			Assert.False(shield.GetComponent<Collider>().enabled);
			// Taking the shield leaves the sword where it was, in the right hand.
			Assert.Equal(TakingTypes.inRightHand, HoldInteraction.GetCurrentTakingType(swordA));
			// b walks up to the shield a now holds and finds it taken: its take ends there.
			new TakeInteraction(b.Data, TakingTypes.inLeftHand, b, item).Start();
			// b's take of an item that a already holds ends on its own, leaving b with no take
			// interaction.
			RunUntil(() => Interaction<TakeInteraction>(b) == null, 300);
		}

		[Fact]
		public void ClimbsALedgeWalkedInto()
		{
			Pair(20f);
			GameObject ledge = new GameObject("Ledge");
			ledge.AddComponent<BoxCollider>().size = new Vector3(4f, 1.1f, 4f);
			// A 1.1-high box centred at y 0.55 rests on the ground with its top at 1.1; being 4
			// deep around z 3, its near face is at z 1.
			ledge.transform.position = new Vector3(0f, 0.55f, 3f);
			a.Actions.Moving.Move.ForwardAxis = 0.5f;
			// The climb shows as a link to another body, set once the walk at half forward input
			// reaches the ledge.
			RunUntil(() => a.Data.ConnectedToOtherBody != null, 200);
			// The stand point lies on the ledge's top (1.1), above the wall's hit.
			Assert.True(Mathf.Abs(a.Data.ConnectedToOtherBody.TransformPoint(a.Data.LocalConnectedPosition).y - 0.3f) < 0.01f);
			RunUntil(() => a.Data.ConnectedToOtherBody == null, 300);
			// After the link is released, the character ends up above y 1 and past the near face
			// at z 1, so it is on top.
			RunUntil(() => a.ObjTransform.position.y > 1f, 50);
			Assert.True(a.ObjTransform.position.z > 1f);
		}

		// Turned 50° off the ledge's face, the character walks into a low ledge, or stands under a high one and hangs from it;
		// either climb goes straight over the edge, not the way the character came.
		[Theory]
		[InlineData(1.1f, 0.5f)]
		[InlineData(2.3f, 0f)]
		public void ClimbsStraightOverALedgeReachedAtAnAngle(float height, float walk)
		{
			// Each row gives a ledge height and a forward input; with input 0 the character does
			// not walk but stands in place under the taller ledge.
			Pair(20f);
			a.ObjTransform.rotation = Quaternion.Euler(0f, 50f, 0f);
			GameObject ledge = new GameObject("Ledge");
			ledge.AddComponent<BoxCollider>().size = new Vector3(8f, height, 4f);
			// The 4-deep box centred at z 2.5 has its near face at z 0.5, just ahead of a, and its
			// top at the given height.
			ledge.transform.position = new Vector3(0f, height / 2f, 2.5f);
			a.Actions.Moving.Move.ForwardAxis = walk;
			RunUntil(() => a.Data.ConnectedToOtherBody != null, 200);
			// The x of the grab point is recorded so the end position can be compared with it.
			float x = a.Data.ConnectedToOtherBody.TransformPoint(a.Data.LocalConnectedPosition).x;
			RunUntil(() => a.Data.ConnectedToOtherBody == null, 400);
			// Ending within 0.05 of that x means the climb went straight over the edge instead of
			// following the 50° heading.
			Assert.True(Mathf.Abs(a.ObjTransform.position.x - x) < 0.05f);
			Assert.True(a.ObjTransform.position.y > 0.9f);
		}

		[Fact]
		public void TheAIMovesToAPointAndTakesAnObject()
		{
			Pair(20f);
			AIController ai = b.ObjTransform.gameObject.AddComponent<AIController>();
			// One frame runs before a job is set, so the component added at runtime has been
			// started first.
			EngineHost.Run(1);
			ai.ActiveJob = new MoveToPointAIJob { Point = new Vector3(3f, 0f, 15f) };
			// The job is cleared once the point is reached; the character must then be within 1.5
			// of it.
			RunUntil(() => ai.ActiveJob == null, 500);
			Assert.True(Vector3.Distance(b.ObjTransform.position, new Vector3(3f, 0f, 15f)) < 1.5f);
			Transform shield = Object.Instantiate(Characters.WeaponBasePrefab(true), new Vector3(5f, 0f, 14f), Quaternion.identity).transform;
			MeleeWeapon item = new MeleeWeapon(1f, 1f, 1f, 0.5f, 90f, 5f, shield);
			shield.GetComponent<InteractiveObjectDestroyer>().IntrObject = item;
			ai.ActiveJob = new TakeObjectAIJob { ObjectForTake = item, TakeType = TakingTypes.inLeftHand };
			// The take job succeeds when the item is held in the left hand, within 500 frames.
			RunUntil(() => HoldInteraction.GetCurrentTakingType(item) == TakingTypes.inLeftHand, 500);
		}

		/// <summary>
		/// Filled by PlayerAndMob: the RPG-side characters and their spawned scene characters.
		/// </summary>
		HumanCharacter pc, mc;
		Human player, mob;
		/// <summary>
		/// The fight controls root, searched by Control and Press.
		/// </summary>
		GameObject controls;

		// The player (avatar 1 with its sword and shield) and a mob (130) spawned by the game's spawner, each with its adapter
		// and controller; the fight controls exist before them, as the fighting screen does.
		void PlayerAndMob(float mobZ = 3f, int mobFraction = 1)
		{
			Characters.Ground();
			Characters.FillComponentsAsset();
			Scenes.DressCharacters();
			// The controls are built before either character is spawned, so the characters find
			// them already in the scene.
			controls = Characters.FightControls(Scenes.Ui("Canvas", null));
			// A camera tagged MainCamera is created, so Camera.main finds it for tests that turn
			// it.
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
			EngineHost.Run(1);
			pc = new HumanCharacter((UnitProfileBase)EntityProfilesDb.GetProfile(1)) { Orientation = Quaternion.identity };
			pc.ClosedOnHuman.TryCarryObject(RPGObjectByDataBaseGenerator.Generate(200));
			pc.ClosedOnHuman.TryCarryObject(RPGObjectByDataBaseGenerator.Generate(201));
			player = (Human)SpawnerRPGObjects.Spawn(pc);
			mc = (HumanCharacter)RPGObjectByDataBaseGenerator.Generate(130);
			mc.Position = new Vector3(0f, 0f, mobZ);
			mc.Orientation = Quaternion.Euler(0f, 180f, 0f);
			// Tests pass 0 as the mob's FractionMask or keep the default of 1.
			mc.FractionMask = mobFraction;
			// Spawning returns the scene object, which is cast to Human for the engine-side
			// checks.
			mob = (Human)SpawnerRPGObjects.Spawn(mc);
			EngineHost.Run(5);
		}

		/// <summary>
		/// Inactive children are searched too, so hidden panels such as Fighting are found; the
		/// first name match wins and null means there is none.
		/// </summary>
		GameObject Control(string name)
		{
			foreach (Transform t in controls.GetComponentsInChildren<Transform>(true))
			{
				if (t.name == name)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Sends a pointer down or up event with no position to the named control, as a screen tap
		/// on that button would.
		/// </summary>
		void Press(string name, bool down)
		{
			PointerEventData data = new PointerEventData(null);
			if (down)
			{
				ExecuteEvents.Execute(Control(name), data, ExecuteEvents.pointerDownHandler);
			}
			else
			{
				ExecuteEvents.Execute(Control(name), data, ExecuteEvents.pointerUpHandler);
			}
		}

		[Fact]
		public void TheJoystickTurnsThePlayerToTheCameraAndMovesIt()
		{
			PlayerAndMob(30f, 0);
			// With the camera turned 90°, camera-forward is world +x, so pushing the stick up
			// should drive the player along +x.
			Camera.main.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			GameObject stick = Control("Joystick");
			Vector2 at = stick.transform.position;
			ExecuteEvents.Execute(stick, new PointerEventData(null) { position = at }, ExecuteEvents.pointerDownHandler);
			// Dragging 200 pixels straight up from the press point saturates the Vertical axis at
			// 1.
			ExecuteEvents.Execute(stick, new PointerEventData(null) { position = at + new Vector2(0f, 200f) }, ExecuteEvents.dragHandler);
			Assert.Equal(1f, CrossPlatformInputManager.GetAxis("Vertical"));
			EngineHost.Run(100);
			Assert.True(Vector3.Angle(player.ObjTransform.forward, Vector3.right) < 10f);
			// From x 0, going beyond 3 in 100 frames shows that the player moved, not only turned.
			Assert.True(player.ObjTransform.position.x > 3f);
			ExecuteEvents.Execute(stick, new PointerEventData(null), ExecuteEvents.pointerUpHandler);
			Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Vertical"));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void LockingOnStopsThePlayerBeforeTheTargetAndSwitchesTheControls()
		{
			PlayerAndMob(6f, 0);
			// The mob's AI is disabled and its axes zeroed, so it stands still at z 6.
			mob.ObjTransform.GetComponent<AIController>().enabled = false;
			mob.Actions.Moving.Move.ForwardAxis = 0f;
			mob.Actions.Moving.Move.StrafeAxis = 0f;
			Assert.False(Control("Fighting").activeSelf);
			UserController.Inst.LookTarget = mob.ObjTransform;
			// The axis is set directly instead of dragging the joystick.
			CrossPlatformInputManager.SetAxis("Vertical", 0.8f);
			EngineHost.Run(150);
			// Although the input keeps pushing forward, the player stops between 1.1 and 1.5 from
			// the locked-on target.
			Assert.InRange(Vector3.Distance(player.ObjTransform.position, mob.ObjTransform.position), 1.1f, 1.5f);
			Assert.True(Control("Fighting").activeSelf);
			// In fight mode the joystick shows the block sprite.
			Assert.Equal("block", Control("Joystick").GetComponent<Image>().sprite.name);
		}

		[Fact]
		public void TheFightButtonsAttackKickAndChargeForThePlayer()
		{
			PlayerAndMob(30f, 0);
			UserController.Inst.LookTarget = mob.ObjTransform;
			EngineHost.Run(2);
			Press("SimpleAttack", true);
			Assert.Equal(TPCActionAttack.AttackTypes.fastAttack, Interaction<AttackInteraction>(player).AttackType);
			// Each wait lets the previous attack finish and the next action be offered again
			// before the next button is pressed.
			RunUntil(() => Interaction<AttackInteraction>(player) == null && player.Actions.Attacks.AnyAttack != null, 200);
			Press("Attack", true);
			Press("Attack", false);
			// Unlike SimpleAttack, the Attack button starts an attack only on the press and
			// release together.
			Assert.NotNull(Interaction<AttackInteraction>(player));
			RunUntil(() => Interaction<AttackInteraction>(player) == null && player.Actions.Attacks.AttackKick != null, 200);
			Press("Kick", true);
			Assert.Equal(TPCActionAttack.AttackTypes.kick, Interaction<AttackInteraction>(player).AttackType);
			RunUntil(() => Interaction<AttackInteraction>(player) == null && player.Actions.Attacks.BlockStart != null, 200);
			Press("PowerAttack", true);
			Assert.NotNull(Interaction<AttackPreperingInteraction>(player));
			// PowerAttack is held for 20 frames of charge; releasing it launches the heavy attack.
			EngineHost.Run(20);
			Press("PowerAttack", false);
			Assert.Equal(TPCActionAttack.AttackTypes.havyAttack, Interaction<AttackInteraction>(player).AttackType);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheUseObjectButtonTakesTheBetterWeaponAndTheAbilityButtonExecutes()
		{
			PlayerAndMob(30f, 0);
			Transform sword = Object.Instantiate(Characters.WeaponBasePrefab(false), new Vector3(1.5f, 0f, 1f), Quaternion.identity).transform;
			// The new sword is placed 1.5 units from the player and linked to its item; after 60
			// frames the use button is expected to offer it.
			MeleeWeapon item = new MeleeWeapon(2f, 50f, 1f, 0.5f, 40f, 1f, sword);
			sword.GetComponent<InteractiveObjectDestroyer>().IntrObject = item;
			EngineHost.Run(60);
			UseObjectButton use = Control("UseObjects").GetComponentInChildren<UseObjectButton>();
			// The click interaction of the use button targets the sword item placed just above.
			Assert.Same(item, use.InteractionOnClick.SubmessiveObject);
			use.GetComponent<Button>().onClick.Invoke();
			RunUntil(() => HoldInteraction.GetCurrentTakingType(item) == TakingTypes.inRightHand, 300);
			Assert.Equal("RightHand", sword.parent.name);
			ActiveAbilityType? used = null;
			player.Actions.ActiveAbilitiesContainer.OnAbilityExecute += type => used = type;
			player.Actions.ActiveAbilitiesContainer.Add(ActiveAbilityType.lotOfCrits);
			UserController.Inst.LookTarget = mob.ObjTransform;
			EngineHost.Run(2);
			// With an ability added and a target locked, the Ability button becomes clickable.
			Assert.True(Control("Ability").GetComponent<Button>().interactable);
			ExecuteEvents.Execute(Control("Ability"), new PointerEventData(null), ExecuteEvents.pointerClickHandler);
			Assert.Equal(ActiveAbilityType.lotOfCrits, used);
		}

		[Fact]
		public void TheBlockButtonBlocksAHostileWindUp()
		{
			PlayerAndMob(2f);
			// This block button is built on its own, outside the fight controls.
			GG2BlockBtn button = new GameObject("Block", typeof(Button)).AddComponent<GG2BlockBtn>();
			AttackAIv2Job job = null;
			// Waits until the mob's AI runs an attack job that is winding up an attack, then
			// presses block at that moment.
			RunUntil(() => (job = mob.ObjTransform.GetComponent<AIController>().ActiveJob as AttackAIv2Job) != null && job.CurrentState is PreperingAttackState, 1500);
			button.OnBlock();
			Assert.NotNull(Interaction<BlockInteraction>(player));
		}

		[Fact]
		public void AMobGivenANewCharacterTakesTheNextHitAsIt()
		{
			PlayerAndMob(30f);
			HumanCharacter other = (HumanCharacter)RPGObjectByDataBaseGenerator.Generate(130);
			other.FractionMask = 1;
			// The mob's adapter is given a new RPG character; the hit that follows must lower the
			// health of this new character.
			mob.ObjTransform.GetComponent<HumanAdapter>().HumanRPGObject = other;
			EngineHost.Run(5);
			float health = other.CurrentHealth;
			// The mob is moved to 1.6 in front of the player, within reach of a simple attack.
			mob.ObjTransform.position = new Vector3(0f, 0f, 1.6f);
			UserController.Inst.LookTarget = mob.ObjTransform;
			player.Actions.Attacks.SimpleAttack.StartAction();
			RunUntil(() => other.CurrentHealth < health, 200);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AGoneCharactersStatsNoLongerFollowItsProfile()
		{
			PlayerAndMob(30f, 0);
			UnitProfileBase avatar = pc.UnitProfile;
			// Finds the id, held in First, of the avatar's stat whose profile is Strength.
			int strength = avatar.Unit.Stats.Find(s => ((PrilaVo.Framework.Profiles.Stats.StatProfileBase)EntityProfilesDb.GetProfile(s.First)).Stat.StatModelProperty.First == StatTypes.Strength).First;
			float before = pc.Strength;
			Object.Destroy(player.ObjTransform.root.gameObject);
			EngineHost.Run(1);
			// Changing the profile after the character is gone must leave pc's Strength unchanged.
			avatar.ModifyStatValue(strength, 5f);
			Assert.Equal(before, pc.Strength);
			// The +5 is undone, so the profile change does not stay on the profile.
			avatar.ModifyStatValue(strength, -5f);
		}

		[Fact]
		public void AWeaponPlacedInTheSceneIsKnownAsAWeapon()
		{
			GameObject sword = new GameObject("Sword");
			sword.AddComponent<WeaponAdapter>();
			EngineHost.Run(1);
			// Adding a WeaponAdapter to a bare object is enough for it to be listed as a Weapon.
			Assert.IsType<Weapon>(RPGGOTransformsManager.GetRPGGO(sword.transform));
		}

		[Fact]
		public void TheMobBlocksOrDodgesAnAttackAndThePlayerDodgesItsCombo()
		{
			PlayerAndMob();
			AttackAIv2Job job = null;
			// Waits until the mob is waiting to attack and within its attack distance by path
			// length, so the player's attack will reach it.
			RunUntil(() => (job = mob.ObjTransform.GetComponent<AIController>().ActiveJob as AttackAIv2Job) != null && job.CurrentState is WaitingAttackState && job.PathFinder.DistByNav < job.AttackDist, 600);
			// A block chance of 1 makes the mob block every time.
			job.ChanceToBlock = 1f;
			UserController.Inst.LookTarget = mob.ObjTransform;
			player.Actions.Attacks.SimpleAttack.StartAction();
			// The mob's block starts in the same call as the player's attack.
			Assert.NotNull(Interaction<BlockInteraction>(mob));
			RunUntil(() => job.CurrentState is ComboAttackState, 1500);
			// Pulling the stick back while the mob runs its combo makes the player dodge, with the
			// player's AvoidChance as its dodge chance.
			CrossPlatformInputManager.SetAxis("Vertical", -1f);
			RunUntil(() => Interaction<DodgeInteraction>(player) != null, 20);
			Assert.Equal(pc.AvoidChance, Interaction<DodgeInteraction>(player).ChanceToDodge);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ThePvPAIClosesInAndAttacksWithThePlayersAttackList()
		{
			EngineHost.LoadFirstScene();
			// Loads the first scene and waits up to 2000 frames until Main is active and player
			// data exists.
			RunUntil(() => SceneManager.GetActiveScene().name == "Main" && PlayerDataManager.PlayerData != null, 2000);
			PlayerAndMob(8f, 0);
			int attacks = 0;
			TPCGlobalEventSystem.OnStartAttack += attack => attacks += attack.MasterObject == mob ? 1 : 0;
			mob.ObjTransform.GetComponent<AIController>().ActiveJob = new AttackAiPvpJob(0.5f, 2) { Target = player.ObjTransform, AttackDist = 2f };
			// The mob has to close in from z 8 and start an attack; when it does, the two must be
			// less than 2.5 apart.
			RunUntil(() => attacks > 0, 600);
			Assert.True(Vector3.Distance(player.ObjTransform.position, mob.ObjTransform.position) < 2.5f);
		}

		[Fact]
		public void AFightBetweenThePlayerAndAMobRunsToADeath()
		{
			PlayerAndMob();
			int mobAttacks = 0, preperings = 0;
			TPCGlobalEventSystem.OnStartAttack += attack => mobAttacks += attack.MasterObject == mob ? 1 : 0;
			PreperingAttackState.OnStartPreperingAttack += job => preperings++;
			// Runs at most 6000 frames and stops as soon as either character's health reaches
			// zero.
			for (int i = 0; i < 6000 && pc.CurrentHealth > 0f && mc.CurrentHealth > 0f; i++)
			{
				if (mobAttacks > 0)
				{
					UserController.Inst.LookTarget = mob.ObjTransform;
					// The player strikes back only after the mob has attacked; the null check
					// covers frames when the attack is not offered.
					player.Actions.Attacks.SimpleAttack?.StartAction();
				}
				EngineHost.Frame();
			}
			Assert.True(pc.CurrentHealth <= 0f || mc.CurrentHealth <= 0f, pc.CurrentHealth + " " + mc.CurrentHealth);
			// If the mob's health is gone, the mob is checked as the dead one; otherwise the
			// player is.
			Human dead = mc.CurrentHealth <= 0f ? mob : player;
			EngineHost.Run(2);
			Assert.Equal(DataTPC.RagdollState.dead, dead.Data.CurrentRagdollState);
			// On failure, the message lists which of the named animator states the dead character
			// is in.
			Assert.True(InState(dead, "Death"), (dead == mob) + " " + dead.Data.AnimatorTPC.enabled + " " + string.Join(",", System.Array.FindAll(new[] { "Idle", "Attack", "Kick", "Damage", "Block", "Dodge", "Revive" }, n => InState(dead, n))));
			Assert.True(mobAttacks > 0 && preperings > 0);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
