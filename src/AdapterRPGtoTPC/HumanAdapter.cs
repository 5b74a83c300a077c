/*
 * Binds an RPG HumanCharacter to the Human interactive object on the same transform and keeps the
 * two in step. Assigning HumanRPGObject registers the transform and adds player or AI controller
 * components. The lazy _humanIntrObj lookup spawns carried items and hooks the Human's interaction
 * and ability events. Each FixedUpdate advances the RPG character, copies the transform's pose
 * into it and refreshes the alive and melee flags on the Human. Interaction events flow back into
 * RPG state: holds become carried items, attacks cost endurance and get DamagRecalc as their
 * damage handler, and damage to this Human lowers health and can start the death sequence.
 */
using DZ_RPG_Engine;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using TPC_Controller;
using TPC_Controller.AI;
using TPC_Controller.DZInteractiveObject;
using ClothArmor = TPC_Controller.DZInteractiveObject.ClothArmor;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Common;
using PeldaTia;
using PrilaVo.Framework.Systems.Abilities;
using PrilaVo.Framework.Data.Profiles.Game;
using PeldaTia.Framework.Data.Profiles.Items;

namespace AdapterRPGtoTPC
{
    public class HumanAdapter : MonoBehaviour
    {
        [SerializeField]
        int _fraction = 1; //for initialization before HumCharacter

        [SerializeField]
        //for initialization before HumCharacter
        float _health = 20.0f;

        /// <summary>
        /// Global switches read only when damage lands in OnAddInteraction. NoDamageToPlayer skips
        /// damage for player-controlled characters, NoDamageToAll skips it for everyone, and
        /// OneHitKillMob replaces damage to non-player characters with their MaxHealth.
        /// </summary>
        internal static bool NoDamageToPlayer;
        internal static bool NoDamageToAll;
        internal static bool OneHitKillMob;

        /// <summary>
        /// Maps each HumanCharacter to its adapter so DamagRecalc can reach the ability handlers of
        /// both the target and the source. Start adds the entry, a replacing character takes it
        /// over and OnDestroy removes it, so a second adapter for the same character makes Add
        /// throw.
        /// </summary>
        static Dictionary<HumanCharacter, HumanAdapter> allHumanAdapters = new Dictionary<HumanCharacter, HumanAdapter>();

        HumanCharacter _humanRPGObject;
        public HumanCharacter HumanRPGObject
        {
            get { return _humanRPGObject; }
            // Replacing an existing character undoes everything tied to the old one first:
            // interaction handlers, ability handlers, held objects and the transform and adapter
            // registrations. After that the new character is set up again in the same order as a
            // first assignment. Setting null on an adapter that has no character does nothing.
            set
            {
                if (_humanRPGObject != null)
                {
                    // Unhooking has to happen before _humanRPGObject changes, since both
                    // unsubscribe helpers read the current fields.
                    UnSubscribeCurrentHumIntr();

                    UnSubscribeCurrentHumRPG();
                    // Held objects are broken and their GameObjects destroyed so that
                    // InitHumanRPGObject can respawn what the new character carries.
                    RemoveAllClosed(value);

                    RPGGOTransformsManager.Remove(transform);
                    bool registered = allHumanAdapters.Remove(_humanRPGObject);

                    _humanRPGObject = value;

                    SubscribeCurrentHumRPG();

                    RPGGOTransformsManager.Add(transform, _humanRPGObject);
                    // Start registers a first character; a replacement takes over its entry.
                    if (registered)
                        allHumanAdapters.Add(_humanRPGObject, this);

                    if (OnHumanCreated != null)
                        OnHumanCreated(_humanRPGObject);

                    // Here the Human is already cached, so the lazy getter will not run its setup
                    // again; InitHumanRPGObject and SubscribeCurrentHumIntr are called directly
                    // instead.
                    InitAI();
                    InitHumanRPGObject();

                    SubscribeCurrentHumIntr();

                }
                else if (value != null)
                {
                    _humanRPGObject = value;

                    // On a first assignment, reading _humanIntrObj inside SubscribeCurrentHumRPG
                    // triggers the Human lookup, the spawning of carried items and the interaction
                    // subscriptions. That is why this branch needs no explicit calls for them.
                    SubscribeCurrentHumRPG();

                    RPGGOTransformsManager.Add(transform, _humanRPGObject);


                    if (OnHumanCreated != null)
                        OnHumanCreated(_humanRPGObject);

                    InitAI();

                }
            }
        }

        /// <summary>
        /// Param Human - killer, HumanCharather - victim
        /// </summary>
        public static event Action<HumanCharacter, HumanCharacter> OnKillingHum;
        /// <summary>
        /// Raised from the HumanRPGObject setter once the new character is subscribed and
        /// registered with RPGGOTransformsManager, before controller components are added.
        /// </summary>
        public static event Action<HumanCharacter> OnHumanCreated;

        Human _humanIntrObjCached;
        /// <summary>
        /// Looks the Human up on this transform until one is found, then caches it. The first
        /// successful lookup also spawns the character's carried items and subscribes to the
        /// Human's events, so it relies on _humanRPGObject already being set. While no Human
        /// exists, each read repeats the lookup and returns null.
        /// </summary>
        Human _humanIntrObj
        {
            get
            {
                if (_humanIntrObjCached == null)
                {
                    _humanIntrObjCached = InteractiveObject.Get(transform) as Human;

                    if (_humanIntrObjCached != null)
                    {
                        InitHumanRPGObject();
                        SubscribeCurrentHumIntr();
                    }
                }

                return _humanIntrObjCached;
            }
        }


        float _undeadDelay = -1.0f;
        /// <summary>
        /// Seconds during which damage to this Human is not applied. A positive value starts a
        /// BlockInteraction on the Human, kept until the value is set to zero or below, which
        /// breaks and drops it. UpdateRPG lowers it every tick, so 2.0 with a fixedDeltaTime of
        /// 0.02 ends the block after about 100 ticks. The initial -1 means no block.
        /// </summary>
        public float UndeadDelay
        {
            get { return _undeadDelay; }
            set
            {
                _undeadDelay = value;
                if (_undeadDelay > 0.0f)
                {
                    // Setting another positive value while the block runs only updates the timer;
                    // no second block is started.
                    if (_undeadBlock == null)
                    {
                        _undeadBlock = new BlockInteraction(_humanIntrObj, new ClothArmor(0, float.PositiveInfinity, null));
                        _undeadBlock.Start();
                    }
                }
                else
                {
                    if (_undeadBlock != null)
                        _undeadBlock.Break();

                    _undeadBlock = null;
                }
            }
        }
        BlockInteraction _undeadBlock = null;

        float _attackMultiplier = 1.0f;

        /// <summary>
        /// Created in Start and read for crit chance, attack speed and rage checks, including from
        /// other adapters in DamagRecalc through allHumanAdapters, so it is null until Start has
        /// run.
        /// </summary>
        Adapter_RPG_to_TPC.AbilityHandlersController abilityHandlersController;
        public Adapter_RPG_to_TPC.AbilityHandlersController AbilityHandlersController
        {
            get
            {
                return abilityHandlersController;
            }
        }

        /// <summary>
        /// HumanRPGObject must be assigned before Start, because adding a null key to
        /// allHumanAdapters throws.
        /// </summary>
        void Start()
        {
            abilityHandlersController = new Adapter_RPG_to_TPC.AbilityHandlersController(this);

            gameObject.AddComponent<UndeadVisualEffect>();

            allHumanAdapters.Add(_humanRPGObject, this);
        }

        /// <summary>
        /// Hooks interaction start, interaction end and active-ability casts on the Human.
        /// UnSubscribeCurrentHumIntr removes exactly these handlers, so the two must stay paired.
        /// </summary>
        void SubscribeCurrentHumIntr()
        {
            _humanIntrObj.OnAddActiveInteraction += OnAddInteraction;
            _humanIntrObj.OnRemoveActiveInteraction += OnRemoveInteraction;

            _humanIntrObj.Actions.ActiveAbilitiesContainer.OnAbilityExecute += OnActiveAbilityUsed;
        }

        void UnSubscribeCurrentHumIntr()
        {
            _humanIntrObj.OnAddActiveInteraction -= OnAddInteraction;
            _humanIntrObj.OnRemoveActiveInteraction -= OnRemoveInteraction;

            _humanIntrObj.Actions.ActiveAbilitiesContainer.OnAbilityExecute -= OnActiveAbilityUsed;
        }

        /// <summary>
        /// Hooks RPG ability activation changes and then replays every ability already active, so
        /// the Human's ActiveAbilitiesContainer matches the character even when subscribing
        /// mid-game. The replay is skipped while no Human is found on the transform.
        /// </summary>
        void SubscribeCurrentHumRPG()
        {
            _humanRPGObject.AbilitiesController.OnActivateAbility += OnActivateAbility;
            _humanRPGObject.AbilitiesController.OnDeactivateAbility += OnDeactivateAbility;

            if (_humanIntrObj == null)
                return;
            foreach (Ability ability in _humanRPGObject.AbilitiesController.ActiveAbilitys)
                OnActivateAbility(ability);
        }

        void UnSubscribeCurrentHumRPG()
        {
            _humanRPGObject.AbilitiesController.OnActivateAbility -= OnActivateAbility;
            _humanRPGObject.AbilitiesController.OnDeactivateAbility -= OnDeactivateAbility;
        }

        /// <summary>
        /// Nothing runs until both the character and the Human exist; the _humanIntrObj read here
        /// also retries the lazy Human lookup each tick.
        /// </summary>
        void FixedUpdate()
        {
            if (_humanRPGObject == null || _humanIntrObj == null)
                return;

            UpdateRPG(Time.fixedDeltaTime);
            abilityHandlersController.Update(Time.fixedDeltaTime);

            _attackMultiplier = 1f;
        }

        /// <summary>
        /// Derives the Human's IsAlive and CanMeleeAttack flags from current health and endurance.
        /// For example, endurance falling to 0 after an attack's cost disables melee at once, since
        /// OnAddInteraction calls this right after charging it.
        /// </summary>
        void RecalcAbilitys()
        {
            _humanIntrObj.Data.AbilityActivData.IsAlive = _humanRPGObject.CurrentHealth > 0;
            _humanIntrObj.Data.AbilityActivData.CanMeleeAttack = _humanRPGObject.CurrentEndurence > 0;
        }

        /// <summary>
        /// Ends every hold the Human has and destroys each held object's GameObject.
        /// </summary>
        void RemoveAllClosed(HumanCharacter _newHuman)
        {
            foreach (var intr in _humanIntrObj.ActiveInteractions)
            {
                HoldInteraction holdIr = intr as HoldInteraction;

                if (holdIr is HoldInteraction)
                {
                    bool destroyWeapon = true;

                    if (destroyWeapon)
                    {
                        holdIr.Break();
                        Destroy(holdIr.SubmessiveObject.ObjTransform.gameObject);
                    }
                }
            }
        }

        void InitHumanRPGObject()
        {
            // Root motion is used only for characters not controlled by the player.
            _humanIntrObj.Data.RootMotionMode = !_humanRPGObject.ControlledByPlayer;


            // Objects the Human already holds are collected so they are not spawned a second time.
            List<RPGGameObject> alreadyClose = new List<RPGGameObject>();

            foreach (var intr in _humanIntrObj.ActiveInteractions)
            {
                HoldInteraction holdIr = intr as HoldInteraction;

                if (holdIr is HoldInteraction)
                {
                    alreadyClose.Add(RPGGOTransformsManager.GetRPGGO(holdIr.SubmessiveObject.ObjTransform));
                }
            }

            // Carried items not yet held are spawned. Body-carried ones become a neutral onBody
            // hold of a ClothArmor. Weapons are placed at this transform and taken with the
            // carrying type cast to TakingTypes, which relies on the two enums sharing numeric
            // values.
            foreach (CarredObject item in _humanRPGObject.ClosedOnHuman.AllCarringObjects)
            {
                if (alreadyClose.Contains(item.CarredRPGGameObject))
                    continue;

                if (item.UsedClosingType == CarringType.onBody)
                {
                    var intrObj = SpawnerRPGObjects.Spawn(item.CarredRPGGameObject) as ClothArmor;
                    var interact = new HoldInteraction(TakingTypes.onBody, _humanIntrObj, intrObj, HoldAnimationTypes.neutral);
                    interact.Start();
                }
                if (item.CarredRPGGameObject is Weapon)
                {
                    item.CarredRPGGameObject.Position = transform.position;
                    var intrObj = SpawnerRPGObjects.Spawn(item.CarredRPGGameObject) as MeleeWeapon;
                    intrObj.StartTakeInteraction(_humanIntrObj, (TakingTypes)item.UsedClosingType, true);
                }
            }

            // Shield and spear modes on the Human follow what the RPG character wears.
            _humanIntrObj.Data.ShieldClothed = _humanRPGObject.ClosedOnHuman.ShieldClothed;
            _humanIntrObj.Data.SpearMode = _humanRPGObject.ClosedOnHuman.SpearClothed;

        }

        /// <summary>
        /// UndeadDelay is lowered before the null check. The RPG character is then advanced and
        /// takes this transform's position and rotation, so the pose flows from the transform into
        /// the RPG side.
        /// </summary>
        void UpdateRPG(float deltaTime)
        {
            UndeadDelay -= deltaTime;

            if (_humanRPGObject == null)
                return;

            _humanRPGObject.Update(deltaTime);

            _humanRPGObject.Position = transform.position;
            _humanRPGObject.Orientation = transform.rotation;

            RecalcAbilitys();
        }

        /// <summary>
        /// Mirrors RPG ability activation into the Human's active ability container by ability
        /// type; OnDeactivateAbility removes the same type.
        /// </summary>
        void OnActivateAbility(Ability ability)
        {
            _humanIntrObj.Actions.ActiveAbilitiesContainer.Add(ability.Profile.Ability.ActiveAbilityType);
        }

        void OnDeactivateAbility(Ability ability)
        {
            _humanIntrObj.Actions.ActiveAbilitiesContainer.Remove(ability.Profile.Ability.ActiveAbilityType);
        }

        /// <summary>
        /// Starts a handler for every active RPG ability whose type matches the cast, then reports
        /// the use to the RPG controller.
        /// </summary>
        void OnActiveAbilityUsed(ActiveAbilityType type)
        {
            foreach (Ability ability in _humanRPGObject.AbilitiesController.ActiveAbilitys)
            {
                if (ability.Profile.Ability.ActiveAbilityType == type)
                    abilityHandlersController.OnStartAbility(ability);
            }
            // Casting starts the ability's cooldown and its OnUse effects.
            _humanRPGObject.AbilitiesController.UseActiveAbility(type);
        }

        /// <summary>
        /// Translates each interaction the Human starts into RPG state. Attacks are charged and
        /// configured, and a DamageInteraction whose target is this Human applies damage and can
        /// trigger death.
        /// </summary>
        void OnAddInteraction(Interaction interaction)
        {
            if (interaction is HoldInteraction)
                _humanRPGObject.ClosedOnHuman.TryCarryObject((CarringType)(interaction as HoldInteraction).TakingType, RPGGOTransformsManager.GetRPGGO(interaction.SubmessiveObject.ObjTransform));

            if (interaction is DodgeInteraction)
                (interaction as DodgeInteraction).ChanceToDodge = _humanRPGObject.AvoidChance;

            AttackInteraction attackIr = interaction as AttackInteraction;

            if (attackIr != null)
            {
                // Endurance cost is the rate for the weapon's AttackPower plus five per point of
                // PushPower, so a PushPower of 2 adds 10. The attack's submissive object is taken
                // to be a MeleeWeapon.
                _humanRPGObject.CurrentEndurence -= MathFunctions.AttackEndurenceRate((interaction.SubmessiveObject as MeleeWeapon).AttackPower) + (interaction.SubmessiveObject as MeleeWeapon).PushPower * 5f;
                // DamagRecalc becomes the damage handler of this attack, so the final damage value
                // is computed by this adapter.
                attackIr.ExternalDamagHandler = DamagRecalc;
                // The crit roll compares the summed chance with Random.value in the 0 to 1 range,
                // so a total above 1 always crits and 0 or less never does.
                attackIr.IsCrit = GGMath.GetCriticalChance(HumanRPGObject.CritChance, HumanRPGObject.Dexterity) + abilityHandlersController.GetCritChanceBonus() > UnityEngine.Random.value;
                
                // Each attack type takes the matching speed multiplier from the default game
                // settings: kick to Push, middle to Base, fast to Light and heavy to Heavy. Other
                // types keep the existing SpeedMultiplier before the ability factor is applied.
                switch (attackIr.AttackType)
                {
                case TPCActionAttack.AttackTypes.kick:
                    attackIr.SpeedMultiplier = GameSettingsProfile.Default().GetAttackSpeedMultiplier(AttackType.Push);
                    break;
                case TPCActionAttack.AttackTypes.midleAttack:
                    attackIr.SpeedMultiplier = GameSettingsProfile.Default().GetAttackSpeedMultiplier(AttackType.Base);
                    break;
                case TPCActionAttack.AttackTypes.fastAttack:
                    attackIr.SpeedMultiplier = GameSettingsProfile.Default().GetAttackSpeedMultiplier(AttackType.Light);
                    break;
                case TPCActionAttack.AttackTypes.havyAttack:
                    attackIr.SpeedMultiplier = GameSettingsProfile.Default().GetAttackSpeedMultiplier(AttackType.Heavy);
                    break;
                }

                attackIr.SpeedMultiplier *= abilityHandlersController.GetAttackSpeedMultiplier();

                RecalcAbilitys();
            }


            if (interaction is DamageInteraction && interaction.SubmessiveObject == _humanIntrObj)
            {
                // Damage is ignored while UndeadDelay is zero or above. It starts at -1 and
                // becomes negative again once the undead time runs out.
                if (UndeadDelay < 0.0f)
                {
                    if ((HumanRPGObject.ControlledByPlayer && NoDamageToPlayer) || NoDamageToAll)
                        return;

                    float damage = (interaction as DamageInteraction).Damag.ValueDamag;

                    if (!HumanRPGObject.ControlledByPlayer && OneHitKillMob)
                        damage = HumanRPGObject.MaxHealth;

                    _humanRPGObject.CurrentHealth -= damage;

                    RecalcAbilitys();

                    // Non-player characters lose their AI components. The kill event, camera
                    // event, ragdoll, delayed weapon drop and delayed collider disable run only
                    // when a RagdollToDead action exists. The killer is the RPG object registered
                    // for the damage source's transform.
                    if (_humanRPGObject.CurrentHealth <= 0.0f)
                    {
                        if (!_humanRPGObject.ControlledByPlayer)
                            ClearAI();
                        if (_humanIntrObj.Actions.Moving.RagdollToDead != null)
                        {
                            if (OnKillingHum != null)
                                OnKillingHum(RPGGOTransformsManager.GetRPGGO(((interaction as DamageInteraction).Damag.Source.ObjTransform)) as HumanCharacter, _humanRPGObject);

                            if ((RPGGOTransformsManager.GetRPGGO((interaction as DamageInteraction).Damag.Source.ObjTransform) as HumanCharacter).ControlledByPlayer || _humanRPGObject.ControlledByPlayer)
                                CameraShowingInterestingEvents.OnHumanKilling(_humanIntrObj.ObjTransform);

                            _humanIntrObj.Actions.Moving.RagdollToDead.StartAction(null);
                            // Invoke calls by method name, so renaming DropWeapons or
                            // DisableCollider would stop these delayed calls without a compile
                            // error.
                            Invoke("DropWeapons", 1);
                            Invoke("DisableCollider", 2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ending a hold releases the matching object from the RPG character's carried items,
        /// mirroring the TryCarryObject call in OnAddInteraction.
        /// </summary>
        void OnRemoveInteraction(Interaction interaction)
        {
            if (interaction is HoldInteraction)
                _humanRPGObject.ClosedOnHuman.Breake(RPGGOTransformsManager.GetRPGGO(interaction.SubmessiveObject.ObjTransform));
        }

        /// <summary>
        /// Computes the final damage of an attack started by this adapter's Human. Base power uses
        /// this adapter's character Damage, Strength and Level, while the weapon profile comes from
        /// the source's MainArm slot. Target and source must both be human characters with adapters
        /// registered in allHumanAdapters.
        /// </summary>
        void DamagRecalc(DamageParameters damag)
        {
            var targetRPGGO = RPGGOTransformsManager.GetRPGGO(damag.Target.ObjTransform) as HumanCharacter;
            var sourceRPGGO = RPGGOTransformsManager.GetRPGGO(damag.Source.ObjTransform) as HumanCharacter;
            WeaponProfileBase inHand = sourceRPGGO.UnitProfile.GetEquipmentProfile(EquipmentSlots.MainArm) as WeaponProfileBase;

            float power = GGMath.GetDamage(HumanRPGObject.Damage, HumanRPGObject.Strength, HumanRPGObject.Level);

            Debug.Log(
                string.Format("BattleLog: {0}: ", sourceRPGGO.UnitProfile.GetLocalizedName()) +
                string.Format("Strenght - {0} ", HumanRPGObject.Strength) +
                string.Format("Used weapon - {0} ", inHand.GetLocalizedName()) +
                string.Format("with damage - {0} ", inHand.Weapon.Damage.Index) +
                string.Format("Out Damage - {0}", power)
                );

            // A crit multiplies power by the modifier derived from CritDamage and Strength.
            if (damag.IsCrit)
            {
                Debug.Log("Critical!");

                float critDamageModifier = GGMath.GetCriticalDamage(HumanRPGObject.CritDamage, HumanRPGObject.Strength);
                Debug.Log(string.Format("Modifier: {0}", critDamageModifier));
                power *= critDamageModifier;

                Debug.Log(string.Format("Critical damage value: {0}", power));
            }

            float attackMult = 1.0f;
            float defenseMult = 1.0f;

            // Each blocker adds weapon-versus-armor percentages to both multipliers, which start
            // at 1. A blocker with no armor profile counts as Light armor with Air magic. With no
            // blockers both stay 1, and only the attack-type factor below applies.
            foreach (InteractiveObject blocker in damag.TargetBlockers)
            {
                ArmorProfileBase armProfile = RPGGOTransformsManager.GetRPGGO(blocker.ObjTransform).EntityProfile as ArmorProfileBase;
                MagicElements armMagic = MagicElements.Air;
                ArmorCategories armCategory = ArmorCategories.Light;

                if (armProfile != null)
                {
                    armMagic = armProfile.Armor.Defense.Second;
                    armCategory = armProfile.Armor.Category;
                }

                attackMult += GGMath.GetDamagePercent(inHand.Weapon.Damage.First, armCategory);
                attackMult += GGMath.GetDamagePercent(inHand.Weapon.Damage.Second, armMagic);

                defenseMult += GGMath.GetDefencePercent(inHand.Weapon.Damage.Second, armMagic);
            }



            // Attack power multiplier by attack type, mapped the same way as the speed multiplier
            // in OnAddInteraction.
            switch (damag.AttackType)
            {
            case TPCActionAttack.AttackTypes.kick:
                attackMult *= GameSettingsProfile.Default().GetAttackPowerMultiplier(AttackType.Push);
                break;
            case TPCActionAttack.AttackTypes.midleAttack:
                attackMult *= GameSettingsProfile.Default().GetAttackPowerMultiplier(AttackType.Base);
                break;
            case TPCActionAttack.AttackTypes.fastAttack:
                attackMult *= GameSettingsProfile.Default().GetAttackPowerMultiplier(AttackType.Light);
                break;
            case TPCActionAttack.AttackTypes.havyAttack:
                attackMult *= GameSettingsProfile.Default().GetAttackPowerMultiplier(AttackType.Heavy);
                break;
            }

            Debug.Log(string.Format("AttackMultiplier: {0}", attackMult));
            Debug.Log(string.Format("DefenseMultiplier: {0}", defenseMult));

            power *= attackMult;

            Debug.Log(string.Format("Damage with attack multiplier: {0}", power));
            Debug.Log("Calculate damage reduction:");

            Debug.Log(string.Format("Blocked: {0}", damag.BlockedByMelee.ToString()));

            // Target Defence scaled by defenseMult, the boosted power and whether a melee block
            // happened give the final value, which is written back into the damage parameters.
            damag.ValueDamag = GGMath.GetArmorReducedDamage(targetRPGGO.Defence * defenseMult, power, damag.BlockedByMelee);

            // A player-controlled target gains half the final damage as rage, and the source gains
            // half as well, each only when its ability handlers allow accumulation. For 20 damage,
            // each qualifying side gains 10.
            if (allHumanAdapters[targetRPGGO].abilityHandlersController.CanRageAccumulation() 
                && targetRPGGO.ControlledByPlayer)
                targetRPGGO.CurrentRage += damag.ValueDamag * 0.5f;
            
            if (allHumanAdapters[sourceRPGGO].abilityHandlersController.CanRageAccumulation())
                sourceRPGGO.CurrentRage += damag.ValueDamag / 2.0f;

            Debug.Log(string.Format("Damage is now: {0}", damag.ValueDamag));
        }

        /// <summary>
        /// Runs two seconds after death via Invoke; player characters keep their collider.
        /// </summary>
        void DisableCollider()
        {
            if (HumanRPGObject == null || HumanRPGObject.ControlledByPlayer)
                return;

            Collider col = GetComponent<Collider>();
            if (col != null)
                col.enabled = false;
        }

        /// <summary>
        /// Runs one second after death via Invoke. It breaks every hold in both hands, the right
        /// hand or the left hand that this non-player Human is master of.
        /// </summary>
        void DropWeapons()
        {
            if (_humanIntrObj == null)
                return;
            if (!HumanRPGObject.ControlledByPlayer)
            {
                foreach (Interaction intr in _humanIntrObj.ActiveInteractions)
                {
                    HoldInteraction holdIr = intr as HoldInteraction;

                    if (holdIr != null && holdIr.MasterObject == _humanIntrObj && (holdIr.TakingType == TakingTypes.inBothHands
                        || holdIr.TakingType == TakingTypes.inRightHand || holdIr.TakingType == TakingTypes.inLeftHand))
                    {
                        holdIr.Break();
                    }
                }
            }
        }

        /// <summary>
        /// Removes both player and AI controller components. Unity's Destroy takes effect at the
        /// end of the frame, so right after InitAI the removed and newly added components briefly
        /// coexist.
        /// </summary>
        public void ClearAI()
        {
            if (GetComponent<AICharacterAdapter>() != null)
                Destroy(GetComponent<AICharacterAdapter>());

            if (GetComponent<UserCharacterAdapter>() != null)
                Destroy(GetComponent<UserCharacterAdapter>());

            if (GetComponent<UserController>() != null)
                Destroy(GetComponent<UserController>());

            if (GetComponent<TPC_Controller.AI.AIController>() != null)
                Destroy(GetComponent<TPC_Controller.AI.AIController>());
        }

        /// <summary>
        /// Player characters get UserController and UserCharacterAdapter, all others AIController
        /// and AICharacterAdapter.
        /// </summary>
        void InitAI()
        {
            ClearAI();

            if (_humanRPGObject.ControlledByPlayer)
            {
                gameObject.AddComponent<UserController>();
                gameObject.AddComponent<UserCharacterAdapter>();
            }
            else
            {
                gameObject.AddComponent<TPC_Controller.AI.AIController>();
                gameObject.AddComponent<AICharacterAdapter>();
            }
        }

        /// <summary>
        /// Drops this adapter's registrations and event handlers and releases the character's stats
        /// controller.
        /// </summary>
        void OnDestroy()
        {
            allHumanAdapters.Remove(_humanRPGObject);

            RPGGOTransformsManager.Remove(this.transform);

            if (_humanIntrObj != null)
                UnSubscribeCurrentHumIntr();

            if (_humanRPGObject != null)
            {
                UnSubscribeCurrentHumRPG();
                _humanRPGObject.StatsController.Release();
            }
        }
    }
}
