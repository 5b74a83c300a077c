/*
 * Holds the game's weapon, cloth and NPC parameter tables as a ScriptableObject singleton that can
 * be replaced at run time from Unity RemoteSettings. Instance loads the asset from Resources on
 * first use, or creates an empty one, then subscribes to remote updates and applies them at once.
 * Each update builds a fresh instance and swaps it in, reusing the current tables for any category
 * the remote data does not define. NPCAssetParameters stores one NPC row as a pipe-separated
 * string and turns it into an equipped HumanCharacter by looking items up through Instance.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Random = UnityEngine.Random;

namespace DZ_RPG_Engine
{
	public class RPGObjectsAsset : ScriptableObject {
		[SerializeField]
		private WeaponAssetParameters[] _weapons = new WeaponAssetParameters[0];
		[SerializeField]
		private ClothAssetParameters[] _clothes = new ClothAssetParameters[0];
		[SerializeField]
		private NPCAssetParameters[] _npcs = new NPCAssetParameters[0];

		public const int RemoteSettingsVersion = 1;

		static private RPGObjectsAsset _instance = null;

		static public RPGObjectsAsset Instance {
			get { 
				// Since HandleRemoteUpdate always leaves _instance set, this branch and its event
				// subscription run once.
				if (_instance==null)
				{
					_instance = Resources.Load<RPGObjectsAsset>("RPGObjectsAsset");
					if (_instance==null)
					{
						_instance  = CreateInstance<RPGObjectsAsset>();

					}
					RemoteSettings.Updated += HandleRemoteUpdate;
					HandleRemoteUpdate ();
				}
				return _instance;
			}
		}

		static void HandleRemoteUpdate()
		{
			// A missing key defaults to Int32.MaxValue, which is above RemoteSettingsVersion, so
			// remote data is applied only when the key is present and at most 1; a value of 2 is
			// ignored.
			int remoteSettingsVersion = RemoteSettings.GetInt ("remoteSettingsVersion", Int32.MaxValue);
			if (remoteSettingsVersion > RemoteSettingsVersion)
			{
				// RemoteSettings too new for this version of the application.
				return;
			}

			// A new object is filled and swapped in at the end rather than editing the live one,
			// so readers of Instance switch all three tables at once.
			RPGObjectsAsset remoteObjects = ScriptableObject.CreateInstance<RPGObjectsAsset> ();

			// Entries are read as weapon0, weapon1 and so on up to weaponCount-1, each parsed by
			// the item's string constructor; without the count key the current array is shared by
			// reference. Clothes and NPCs below follow the same pattern.
			if(RemoteSettings.HasKey ("weaponCount"))
			{
				int weaponsCount = RemoteSettings.GetInt ("weaponCount",0);
				remoteObjects._weapons = new WeaponAssetParameters[weaponsCount];
				for (int i = 0; i < weaponsCount; i++)
				{
					string serializedWeapon = RemoteSettings.GetString ("weapon"+i);
					remoteObjects._weapons [i] = new WeaponAssetParameters (serializedWeapon);
				}
			}
			else{
				remoteObjects._weapons = _instance._weapons;
			}

			if(RemoteSettings.HasKey ("clothCount"))
			{
				int clothesCount = RemoteSettings.GetInt ("clothCount",0);
				remoteObjects._clothes = new ClothAssetParameters[clothesCount];
				for (int i = 0; i < clothesCount; i++)
				{
					string serializedCloth = RemoteSettings.GetString ("cloth"+i);
					remoteObjects._clothes [i] = new ClothAssetParameters (serializedCloth);
				}
			}
			else{
				remoteObjects._clothes = _instance._clothes;
			}

			if(RemoteSettings.HasKey ("npcCount"))
			{
				int npcCount = RemoteSettings.GetInt ("npcCount",0);
				remoteObjects._npcs = new NPCAssetParameters[npcCount];
				for (int i = 0; i < npcCount; i++)
				{
					string serializedNPC = RemoteSettings.GetString ("npc"+i);
					remoteObjects._npcs [i] = new NPCAssetParameters (serializedNPC);
				}
			}
			else{
				remoteObjects._npcs = _instance._npcs;
			}

			// Arrays already handed out by the previous instance's properties are left as they
			// were.
			_instance = remoteObjects;
		}

		public WeaponAssetParameters[] Weapons
		{
			// Returns the stored array itself, so a caller changing its elements changes the
			// table.
			get{ return _weapons; }
		}
		public ClothAssetParameters[] Clothes
		{
			get{ return _clothes; }
		}
		public NPCAssetParameters[] Npcs
		{
			get{ return _npcs; }
		}


		public int GetWeaponsCount()
		{
			return _weapons.Length;
		}



		public int GetClothesCount()
		{
			return _clothes.Length;
		}


		/// <summary>
		/// Counts matching entries by a linear scan; 0 when none match or the table is empty.
		/// </summary>
		public int GetWeaponsCount(WeaponType type)
		{
			int res = 0;
			foreach (var item in _weapons) {
				if (item.Type==type)
					res++;
			}
			return res;
		}

		public Weapon GetWeapon(int num)
		{
            return null;
		}


		public ClothArmor GetCloth(int modelAppierance)
		{
			return null;
		}

		public RPGGameObject[] GetAll()
		{
			// Weapons come first, then clothes, one entry per table row with the row index as the
			// argument, so the result length is the weapon count plus the cloth count.
			List<RPGGameObject> tmp = new List<RPGGameObject>();
			for (int i = 0; i < _weapons.Length; i++) {
				tmp.Add(GetWeapon(i));
			}
			for (int i = 0; i < _clothes.Length; i++) {
				tmp.Add(GetCloth(i));
			}
			return tmp.ToArray ();
		}

		public Weapon GetWeapon(int modelAppierance, WeaponType type)
		{
            return null;
		}

		public HumanCharacter[] GetNPCs(int level, int fraction)
		{
			List<HumanCharacter> res = new List<HumanCharacter> ();
			// Only rows whose level and fraction both match exactly are built, each with the
			// requested fraction; no match gives an empty array.
			foreach (var npc in _npcs) {
				if ((npc.Level == level) && (npc.Fraction == fraction))
					res.Add (npc.GetHuman (fraction));
			}
			return res.ToArray ();
		}

		public HumanCharacter GetRandomGeneratedNPC(int level,int fraction)
		{

			// Integer Random.Range excludes 5, so the database id is 0 to 4.
			var hero = new HumanCharacter (Vector3.zero, new Quaternion (), Random.Range (0, 5), 10, 80);
			ClothArmor armor = null;
			Weapon oneHandW = null;
			Weapon twoHandW = null;
			Weapon shieldW = null;
			// Armor index is level/4 clamped to 0..2 plus (fraction-1)*3, so level 9 in fraction 2
			// gives 2+3 = 5 and level 3 in fraction 1 gives 0. Levels 2 and below get no armor.
			if (level > 2) {
				armor = GetCloth (Mathf.Clamp(level/4,0,2) +(fraction-1) * 3);
			}
			oneHandW = GetWeapon (6, WeaponType.oneHand);
			// Shield index is the start of the fraction's block of three: 0 for fraction 1, 3 for
			// fraction 2.
			shieldW = GetWeapon ((fraction-1)*3,WeaponType.shield);

			//  equip:
			if (armor != null)
			{
				// Items are put on body, right hand, left hand, then both hands, each only when
				// non-null.
				hero.ClosedOnHuman.TryCarryObject (CarringType.onBody, armor);
			}
			if (oneHandW != null)
			{
				hero.ClosedOnHuman.TryCarryObject (CarringType.inRightHand, oneHandW);
			}
			if (shieldW != null)
			{
				hero.ClosedOnHuman.TryCarryObject (CarringType.inLeftHand, shieldW);
			}
			if (twoHandW != null)
			{
				hero.ClosedOnHuman.TryCarryObject (CarringType.inBothHands, twoHandW);
			}
			return hero;
		}
    }

    [Serializable]
	public class NPCAssetParameters
	{
		/// <summary>
		/// Defaults apply when Unity serializes the asset; the string constructor overwrites every
		/// field but _fraction, so parsed rows keep fraction 2.
		/// </summary>
		[SerializeField]
		private int _body;
		[SerializeField]
		private int _oneHandWeapon;
		[SerializeField]
		private int _level = 1;
		[SerializeField]
		private int _fraction = 2;
		[SerializeField]
		private float _health = 10;
		[SerializeField]
		private float _strangth = 10;
		[SerializeField]
		private float _endurance = 10;
		[SerializeField]
		private int _armor = -1;
		[SerializeField]
		private int _shield = 3;
		[SerializeField]
		private int _twoHandWeapon = -1;

		/// <summary>
		/// Expects nine '|'-separated fields in the order level, body, health, strength, endurance,
		/// armor, one-hand weapon, shield, two-hand weapon, e.g. 3|1|25.5|10|10|-1|4|0|-1. Floats
		/// use the invariant culture, so a decimal point parses the same on every locale. Fewer
		/// fields or non-numeric text throws.
		/// </summary>
		public NPCAssetParameters(string serialized)
		{
			var split = serialized.Split ('|');
			_level = Int32.Parse (split [0]);
			_body = Int32.Parse (split [1]);
			_health = float.Parse (split[2],System.Globalization.CultureInfo.InvariantCulture);
			_strangth = float.Parse (split [3],System.Globalization.CultureInfo.InvariantCulture);
			_endurance = float.Parse (split [4],System.Globalization.CultureInfo.InvariantCulture);
			_armor = Int32.Parse (split [5]);
			_oneHandWeapon = Int32.Parse (split [6]);
			_shield = Int32.Parse (split [7]);
			_twoHandWeapon = Int32.Parse (split [8]);
		}

		public string Serialize()
		{
			// Writes the same nine fields in the same order, so its output round-trips through the
			// string constructor; _fraction is not included.
			return 
				_level+"|"+
				_body+"|"+
				_health.ToString (System.Globalization.CultureInfo.InvariantCulture)+"|"+
				_strangth.ToString (System.Globalization.CultureInfo.InvariantCulture)+"|"+
				_endurance.ToString (System.Globalization.CultureInfo.InvariantCulture)+"|"+
				_armor+"|"+
				_oneHandWeapon+"|"+
				_shield+"|"+
				_twoHandWeapon;
		}

		public int Level
		{
			get{ return _level; }
		}

		public int Fraction
		{
			get{ return _fraction; }
		}

		public HumanCharacter GetHuman(int fraction=-1)
		{
			// For fraction 2 a body index below 5 is moved up by 5, e.g. body 2 becomes 7; the
			// default -1 leaves every index unshifted.
			int body = _body;
			if (fraction == 2 && body < 5)
				body += 5;

			var hero = new HumanCharacter (Vector3.zero, new Quaternion (), body, _health, 80);
			// Endurance comes from the row through MaxEndurence, which sets the stat's base value.
			hero.MaxEndurence = _endurance;


			// A negative index means no item, for armor, the one-hand weapon, the shield and the
			// two-hand weapon alike.
			if (_armor >= 0)
			{
				int armor = _armor;
				// Fraction 2 moves first-half indexes into the second half of the cloth table:
				// with 6 clothes, armor 1 becomes 4, while 3 and above are left as they are.
				if (fraction == 2 && _armor < RPGObjectsAsset.Instance.Clothes.Length / 2)
					armor += RPGObjectsAsset.Instance.Clothes.Length / 2;
				hero.ClosedOnHuman.TryCarryObject (CarringType.onBody, RPGObjectsAsset.Instance.GetCloth (armor));
			}

			// A two-hand weapon takes precedence; the one-hand weapon and the shield are only
			// considered when none is set.
			if (_twoHandWeapon < 0) {
				if (_oneHandWeapon >= 0)
				{
					hero.ClosedOnHuman.TryCarryObject (CarringType.inRightHand, RPGObjectsAsset.Instance.GetWeapon (_oneHandWeapon,WeaponType.oneHand));
				}
				if (_shield >= 0)
				{
					int shield = _shield;
					// Shields shift the same way using half the number of shield-type weapons, so
					// with 4 shields, shield 0 becomes 2.
					if (fraction == 2 && _shield < RPGObjectsAsset.Instance.GetWeaponsCount (WeaponType.shield) / 2)
						shield += RPGObjectsAsset.Instance.GetWeaponsCount (WeaponType.shield) / 2;
					hero.ClosedOnHuman.TryCarryObject (CarringType.inLeftHand, RPGObjectsAsset.Instance.GetWeapon (shield,WeaponType.shield));
				}
			}
			else{
				hero.ClosedOnHuman.TryCarryObject (CarringType.inBothHands, RPGObjectsAsset.Instance.GetWeapon (_twoHandWeapon,WeaponType.twoHand));
			}
			return hero;
		}
	}
}
