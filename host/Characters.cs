// The character and equipment prefabs the fragment lacks, built as the game's prefabs would hold them.
using PeldaTia.Features.UI;
using RootMotion.Dynamics;
using RootMotion.FinalIK;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using TPC_Controller.UI;
using UnityEngine;
using UnityEngine.UI;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Host
{
	public static class Characters
	{
		// Characters stand on a layer of their own: the game's ground and obstacle casts look at Default (0) only.
		public const int Layer = 9;

		// The ability tree, as AbilityContainerObject children: a type, then its children in brackets. Ground movement sits under
		// the two ground-only movers, so it stops while airborne.
		static readonly object[] Tree =
		{
			AbilityTypes.ragdollController, AbilityTypes.detectOnGround, AbilityTypes.globalGravityFalling,
			AbilityTypes.freeMoving, new object[]
			{
				AbilityTypes.animatorMoveParametersController, new object[] { AbilityTypes.moveOnGround },
				AbilityTypes.autoMoveToTarget, new object[] { AbilityTypes.moveOnGround },
				AbilityTypes.ragdollInStandingState, new object[]
				{
					AbilityTypes.jumping, AbilityTypes.humanCornerClimbingDetectFromFalling, AbilityTypes.humanCornerClimbingDetectFromWalking,
					AbilityTypes.attackByRightHandMeeleWeapon, AbilityTypes.attackByHands, AbilityTypes.blockingByMeeleWeapon,
					AbilityTypes.fightingAnimationMode
				}
			},
			AbilityTypes.connectedToBody, new object[] { AbilityTypes.climbingOnCornerFromHang, AbilityTypes.climbingOnCornerFromWalk }
		};

		// A character prefab (an asset) as SpawnerRPGObjects.SpawnHuman instantiates it: a root holding a PuppetMaster, and a "TPC"
		// child with TPCController, Animator (plain controller), HitBox, InteractionSystem, FullBodyBipedIK, the "Abilities" tree,
		// the hand and body pivots, the Spine/Head bones and the ragdoll. DataTPC adds the Rigidbody and CapsuleCollider at Init.
		public static GameObject HumanPrefab(string name = "Human")
		{
			GameObject root = EngineHost.NewPrefab(name);
			root.AddComponent<PuppetMaster>();
			GameObject tpc = Child("TPC", root);
			tpc.AddComponent<TPCController>();
			Animator animator = tpc.AddComponent<Animator>();
			animator.runtimeAnimatorController = Controller();
			tpc.AddComponent<HitBox>();
			tpc.AddComponent<FullBodyBipedIK>();
			tpc.AddComponent<InteractionSystem>().ik = tpc.GetComponent<FullBodyBipedIK>();
			GameObject abilities = Child("Abilities", tpc);
			abilities.AddComponent<AbilityInicializer>();
			Abilities(abilities, AbilityTypes.none, Tree);
			Child("Spine", tpc).transform.localPosition = new Vector3(0f, 1.1f, 0f);
			Child("Head", tpc).transform.localPosition = new Vector3(0f, 1.6f, 0f);
			Pivot("RightHand", tpc, TakingTypes.inRightHand, new Vector3(0.3f, 1f, 0.2f));
			Pivot("LeftHand", tpc, TakingTypes.inLeftHand, new Vector3(-0.3f, 1f, 0.2f));
			Pivot("BothHands", tpc, TakingTypes.inBothHands, new Vector3(0f, 1f, 0.3f));
			Pivot("Body", tpc, TakingTypes.onBody, Vector3.zero);
			Ragdoll(Child("Ragdoll", tpc));
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.layer = Layer;
			}
			return root;
		}

		// The ragdoll's bodies (PuppetMaster's muscles: pelvis, chest, head), under AddGlobalGravityOnRagdoll as the game's
		// prefab holds them, so GlobalGravity pulls them; a stand-in PuppetMaster pins none, so they lie at the character's feet.
		static void Ragdoll(GameObject ragdoll)
		{
			ragdoll.AddComponent<AddGlobalGravityOnRagdoll>();
			foreach ((string name, float height) in new[] { ("RagdollPelvis", 0.9f), ("RagdollChest", 1.2f), ("RagdollHead", 1.45f) })
			{
				GameObject muscle = Child(name, ragdoll);
				muscle.transform.localPosition = new Vector3(0f, height, 0f);
				muscle.AddComponent<Rigidbody>().mass = 10f;
				muscle.AddComponent<SphereCollider>().radius = 0.12f;
			}
		}

		// The plain controller: idle, then one state per trigger the game fires; motion is the root motion in m/s.
		public static RuntimeAnimatorController Controller()
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController();
			c.AddState("Idle");
			c.AddState("Attack", "SimpleAttack", 0.8f, "Idle").motion = new Vector3(0f, 0f, 2f);
			c.AddState("Kick", "PushAttack", 0.8f, "Idle").motion = new Vector3(0f, 0f, 2f);
			c.AddState("Damage", "Damage", 0.5f, "Idle").motion = new Vector3(0f, 0f, -1f);
			c.AddState("Block", "Block", 0.3f, "Idle");
			c.AddState("Dodge", "Dodge", 0.7f, "Idle").motion = new Vector3(0f, 0f, -3f);
			c.AddState("Death", "DeathTrigger");
			c.AddState("Revive", "ReviveTrigger", 2f, "Idle");
			c.AddState("Ability", "OnAbility", 1f, "Idle");
			return c;
		}

		// A base weapon prefab for TPCComponentsAsset: InteractiveObjectDestroyer, a "modelPivot" placeholder for the art, and
		// TakeInteractionBuilders taking it from the ground (and from an init hold) into the hand (left for a shield).
		public static GameObject WeaponBasePrefab(bool shield)
		{
			GameObject root = EngineHost.NewPrefab(shield ? "BaseShield" : "BaseOneHandMeleeWeapon");
			root.AddComponent<InteractiveObjectDestroyer>();
			root.AddComponent<Rigidbody>();
			root.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 1f);
			Child("modelPivot", root);
			GameObject pivot = Child("Grip", root);
			TakingTypes hand = shield ? TakingTypes.inLeftHand : TakingTypes.inRightHand;
			HoldAnimationTypes hold = shield ? HoldAnimationTypes.neutral : HoldAnimationTypes.oneHandSword;
			Builder(root, pivot.transform, hand, TakingTypes.none, hold);
			return root;
		}

		// A plain art prefab (the model an entity profile names).
		public static GameObject ArtPrefab(string name)
		{
			return EngineHost.NewPrefab(name);
		}

		// Gives TPCComponentsAsset.Instance its base weapon and shield prefabs (once per engine run).
		public static void FillComponentsAsset()
		{
			if (TPCComponentsAsset.Instance.BaseOneHandMeleeWeapons == null)
			{
				Scenes.Set(TPCComponentsAsset.Instance, "_baseOneHandMeleeWeapons", WeaponBasePrefab(false));
				Scenes.Set(TPCComponentsAsset.Instance, "_baseShield", WeaponBasePrefab(true));
			}
		}

		// A flat ground on the Default layer, its top at height y.
		public static GameObject Ground(float size = 200f, float y = 0f)
		{
			GameObject ground = new GameObject("Ground");
			ground.AddComponent<BoxCollider>().size = new Vector3(size, 1f, size);
			ground.transform.position = new Vector3(0f, y - 0.5f, 0f);
			return ground;
		}

		// An instance of the prefab at the pose with its controller initialised, as SpawnHuman does before it adds HumanAdapter.
		public static Human Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			Transform instance = Object.Instantiate(prefab).transform;
			instance.position = position;
			instance.rotation = rotation;
			TPCController controller = instance.GetComponentInChildren<TPCController>();
			controller.Init();
			return (Human)InteractiveObject.Get(controller.transform);
		}

		// A one-hand weapon (or shield) made from the base prefab and held by the human through the init hold path.
		public static MeleeWeapon GiveWeapon(Human human, bool shield, float attackDistance = 1.5f, float attackPower = 3f, float blockPower = 2f)
		{
			FillComponentsAsset();
			GameObject prefab = shield ? TPCComponentsAsset.Instance.BaseShield : TPCComponentsAsset.Instance.BaseOneHandMeleeWeapons;
			Transform weapon = Object.Instantiate(prefab, human.ObjTransform.position, human.ObjTransform.rotation).transform;
			MeleeWeapon result = new MeleeWeapon(attackDistance, attackPower, 0.8f, 0.4f, shield ? 90f : 40f, blockPower, weapon);
			weapon.GetComponent<InteractiveObjectDestroyer>().IntrObject = result;
			result.StartTakeInteraction(human, shield ? TakingTypes.inLeftHand : TakingTypes.inRightHand, true);
			return result;
		}

		// The fight controls under parent: the joystick (with its kick hint and sprite switch), the attack, simple, power,
		// power-and-simple and kick buttons (the block is the fighting screen's GG2BlockBtn), the ability button, the use-object
		// panel and the panels that follow the lock-on.
		public static GameObject FightControls(GameObject parent)
		{
			GameObject controls = Scenes.Ui("FightControls", parent);
			GameObject moving = Scenes.Ui("Moving", controls);
			GameObject fighting = Scenes.Ui("Fighting", controls);
			GameObject stick = Scenes.Ui("Joystick", moving);
			stick.AddComponent<CanvasScaler>();
			stick.AddComponent<Image>();
			MobileJoystick joystick = stick.AddComponent<MobileJoystick>();
			joystick.JoyAnimator = stick.AddComponent<Animator>();
			joystick.Stick = Scenes.Ui("Stick", stick).GetComponent<RectTransform>();
			joystick.onDragJoystick = new MobileJoystick.EventDataJoystick();
			Scenes.Set(stick.AddComponent<KickActivator>(), "_image", Scenes.Ui("KickHint", stick).AddComponent<Image>());
			JoistickImageController sprites = stick.AddComponent<JoistickImageController>();
			sprites.MovingSprite = new Sprite { name = "moving" };
			sprites.BlockSprite = new Sprite { name = "block" };
			Button<AttackButton>("Attack", fighting);
			Button<SimpleAttackButton>("SimpleAttack", fighting);
			Button<PowerAttackButton>("PowerAttack", fighting);
			Button<PowerAndSimpleAttackButton>("PowerAndSimpleAttack", fighting).gameObject.AddComponent<Button>();
			Scenes.Ui("Kick", fighting).AddComponent<BtnKickOnDown>();
			GameObject ability = Scenes.Ui("Ability", fighting);
			ability.AddComponent<Button>();
			Scenes.Set(ability.AddComponent<AbilityButton>(), "selectionImage", ability.AddComponent<Image>());
			GameObject use = EngineHost.NewPrefab("UseObjectButton");
			use.AddComponent<RectTransform>();
			use.AddComponent<Button>();
			use.AddComponent<UseObjectButton>();
			Scenes.Set(Scenes.Ui("UseObjects", controls).AddComponent<PanelUseObjects>(), "_btnPrefub", use.transform);
			ControlerPanelsManager panels = controls.AddComponent<ControlerPanelsManager>();
			Scenes.Set(panels, "_fightingElements", new[] { fighting });
			Scenes.Set(panels, "_freeMovingElements", new GameObject[0]);
			return controls;
		}

		static T Button<T>(string name, GameObject parent) where T : BaseBtnLogic
		{
			GameObject go = Scenes.Ui(name, parent);
			T button = go.AddComponent<T>();
			button.ActiveImage = Scenes.Ui("Active", go).AddComponent<Image>();
			button.InactiveImage = Scenes.Ui("Inactive", go).AddComponent<Image>();
			return button;
		}

		static void Abilities(GameObject go, AbilityTypes type, object[] children)
		{
			Scenes.Set(go.AddComponent<AbilityContainerObject>(), "_type", type);
			for (int i = 0; children != null && i < children.Length; i++)
			{
				object[] grand = i + 1 < children.Length ? children[i + 1] as object[] : null;
				Abilities(Child(children[i].ToString(), go), (AbilityTypes)children[i], grand);
				if (grand != null)
				{
					i++;
				}
			}
		}

		static void Builder(GameObject root, Transform pivot, TakingTypes type, TakingTypes from, HoldAnimationTypes hold)
		{
			GameObject go = Child("Take" + type, root);
			TakeInteractionBuilder builder = go.AddComponent<TakeInteractionBuilder>();
			InteractionObject interaction = go.AddComponent<InteractionObject>();
			interaction.targetsRoot = Child("Targets", go).transform;
			interaction.targetsRoot.gameObject.AddComponent<InteractionTarget>().effectorType = type == TakingTypes.inLeftHand ? FullBodyBipedEffector.LeftHand : FullBodyBipedEffector.RightHand;
			Scenes.Set(builder, "_takingType", type);
			Scenes.Set(builder, "_connectTo", type);
			Scenes.Set(builder, "_baseInteraction", interaction);
			Scenes.Set(builder, "_avalibleFromTakingType", from);
			Scenes.Set(builder, "_pivotTakebleObject", pivot);
			Scenes.Set(builder, "_OnStartHoldAnimation", hold);
			Scenes.Set(builder, "_OnConnectHoldAnimation", hold);
		}

		static void Pivot(string name, GameObject parent, TakingTypes type, Vector3 at)
		{
			GameObject go = Child(name, parent);
			go.transform.localPosition = at;
			Scenes.Set(go.AddComponent<TakingTypePivot>(), "_takeType", type);
		}

		static GameObject Child(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}
	}

	public static partial class Scenes
	{
		// Scene 1: the fight controls on the fighting screen.
		static partial void FightControls(GameObject root, UIController controller)
		{
			Characters.FightControls(Screens[ScreenTypes.fighting]);
		}
	}
}
