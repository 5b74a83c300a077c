/*
 * Models a human game unit on top of RPGGameObject: its combat figures, health, rage and endurance
 * are read and written through a stat collection built from a unit profile. An abilities
 * controller and a carried-objects container hang off the same instance. Update advances the base
 * object and then the abilities. Health and rage writes raise the OnHealthChange and OnRageChange
 * callbacks, and rage writes also notify the abilities controller, so listeners run after the stat
 * has changed. Only the profile constructor builds the stat collection and the abilities
 * controller.
 */
using System;
using System.Linq;
using UnityEngine;




using System.Linq;
using System.Xml.Serialization;

using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Project.Features.Stats.Data;
using PeldaTia.Project.Features.Stats;
using PrilaVo.Framework.Systems.Abilities;

namespace DZ_RPG_Engine{
    [Serializable]
    public class HumanCharacter : RPGGameObject
    {
        #region data
        private UnitProfileBase unitProfile;
        private StatCollectionBase statsController;
        private AbilitiesController abilitiesController;
        private Memory _memory = new Memory();

        [NonSerialized]
        private float _endurAccumulation = UnityEngine.Random.Range(-2,0);
        private string _name = "unnamed";
        private CarredByHumanObjects _closedOnHuman;
        private int _fractionMask;
        /// <summary>
        /// Starts at -1, which in two's complement has every bit set.
        /// </summary>
        private int _aiLevelMask = -1;
        private bool _undead;
        private bool _controlledByPlayer;

        public Action<float> OnHealthChange;
        public Action OnRageChange;

        /// <summary>
        /// Passes a mass of 80 and the profile's leveling index to the base object, and an
        /// AvatarProfileBase profile marks the unit as player-controlled. Rage starts empty and
        /// endurance base and current are both set to 100, which needs the stat collection to exist
        /// first because every stat write goes through it.
        /// </summary>
        public HumanCharacter(UnitProfileBase profile) : base(Vector3.zero, new Quaternion(), 80,profile.Unit.Leveling.Index,profile)
        {
            _controlledByPlayer = profile is AvatarProfileBase;
            unitProfile = profile;

            statsController = new StatsCollectionUnit(profile);

            statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Rage).CurrentValue = 0;
            statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Endurance).BaseValue = 100;
            statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Endurance).CurrentValue = 100;

            abilitiesController = new AbilitiesController(this);
            _closedOnHuman = new CarredByHumanObjects(this);
        }
        /// <summary>
        /// Builds the object at the given position and orientation with level 1 and no profile,
        /// plus an empty carried-objects container.
        /// </summary>
        public HumanCharacter(Vector3 position, Quaternion orientation, int idDataBase, float health = 10f, float mass = 80) : base(position, orientation, mass, 1, null)
        {
            _closedOnHuman = new CarredByHumanObjects(this);
        }
        #endregion
        #region MVCS



        public UnitProfileBase UnitProfile
        {
            get { return unitProfile; }
        }

        public StatCollectionBase StatsController
        {
            get { return statsController; }
        }

        public AbilitiesController AbilitiesController
        {
            get { return abilitiesController; }
        }

        public int FractionMask {get { return _fractionMask; } set { _fractionMask = value; }   }
        public float EndurAccumulation { get { return _endurAccumulation; } }
        public int AILevelMask { get { return _aiLevelMask; } set { _aiLevelMask = value; } }
        public CarredByHumanObjects ClosedOnHuman { get { return _closedOnHuman; } }
        public bool ControlledByPlayer { get { return _controlledByPlayer; } set { _controlledByPlayer = value; } }
        public bool Undead { get { return _undead; } set { _undead = value; } }

        /// <summary>
        /// The base object is updated before the abilities each frame.
        /// </summary>
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            abilitiesController.Update(deltaTime);
        }

        public float HealthPercent
        {
            // Ratio of current to max health, e.g. 30 of 120 gives 0.25; a MaxHealth of 0 yields
            // infinity or NaN because this is float division.
            get { return CurrentHealth / MaxHealth; }
        }

        public float AvoidChance
        {
            // Each stat property looks its stat up by type through GetOrCreateStatOftype on every
            // access and returns its StatValue; nothing is cached here.
            get { return statsController.GetOrCreateStatOftype<StatDependant>(StatTypes.AvoidChance).StatValue; }
        }
        public float BlockChance
        {
            get { return statsController.GetOrCreateStatOftype<StatDependant>(StatTypes.BlockChance).StatValue; }
        }
        public float Damage
        {
            get { return statsController.GetOrCreateStatOftype<StatDependant>(StatTypes.Damage).StatValue; }
        }
        public float CritDamage
        {
            get { return statsController.GetOrCreateStatOftype<StatDependant>(StatTypes.CritDamage).StatValue; }
        }
        public float CritChance
        {
            get { return statsController.GetOrCreateStatOftype<StatDependant>(StatTypes.CritChance).StatValue; }
        }
        public float Defence
        {
            get { return statsController.GetOrCreateStatOftype<StatDependant>(StatTypes.Defense).StatValue; }
        }
        public float Dexterity
        {
            get { return statsController.GetOrCreateStatOftype<StatAttribute>(StatTypes.Dexterity).StatValue; }
        }
        public float CurrentHealth
        {
            get { return statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Health).CurrentValue; }
            set 
            {
                // An undead unit ignores the written value and is refilled to MaxHealth, and no
                // OnHealthChange is raised.
                if(_undead)
                {
                    statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Health).CurrentValue = MaxHealth;
                }
                else
                {
                    // The old value is kept so the callback gets the signed change: going from 50
                    // to 30 raises OnHealthChange(-20). The value is written without clamping.
                    var delHP = statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Health).CurrentValue;
                    statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Health).CurrentValue = value;
                    if (OnHealthChange != null)
                        this.OnHealthChange(value - delHP);
                }
            }
        }
        public float MaxHealth
        {
            get { return statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Health).StatValue; }
        }
        public float Strength
        {
            get { return statsController.GetOrCreateStatOftype<StatAttribute>(StatTypes.Strength).StatValue; }
        }
        /// <summary>
        /// Stays full whatever is written: nothing in the game restores endurance, so a fighter that
        /// spent it could never attack again (and a mob holding the AI's shared combo slot would
        /// stop every mob).
        /// </summary>
        public float CurrentEndurence
        {
            get { return statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Endurance).CurrentValue; }
            set { statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Endurance).CurrentValue = 100; }
        }
        public float MaxEndurence
        {
            get { return statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Endurance).StatValue; }
            // The setter writes BaseValue while the getter returns StatValue, which are separate
            // members of the stat.
            set { statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Endurance).BaseValue = value; }
        }

        public float CurrentRage
        {
            set 
            {
                // Clamped to 0..MaxRage first: with MaxRage 100, writing 130 stores 100 and
                // writing -5 stores 0.
                value = Mathf.Clamp(value, 0, MaxRage);

                statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Rage).CurrentValue = value;
                // The abilities controller is told before external listeners, and both are told on
                // every write, even when the clamped value equals the old one.
                abilitiesController.OnRageChanged();
                if(OnRageChange!=null)
                    this.OnRageChange();
            }
            get
            {
                return statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Rage).CurrentValue;
            }
        }
        public float MaxRage
        {
            get { return statsController.GetOrCreateStatOftype<StatConsumable>(StatTypes.Rage).StatValue; }
        }

        #endregion
    }

}
