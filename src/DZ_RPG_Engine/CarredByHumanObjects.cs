using System.Collections.Generic;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Items;

namespace DZ_RPG_Engine
{
    /// <summary>
    /// The objects a character carries, one per slot; both hands compete with either hand.
    /// </summary>
    public class CarredByHumanObjects
    {
        private readonly HumanCharacter _human;
        private readonly List<CarredObject> _carred = new List<CarredObject>();

        public CarredByHumanObjects(HumanCharacter human)
        {
            _human = human;
        }

        /// <summary>
        /// A copy, so callers may carry or drop objects while they walk through it.
        /// </summary>
        public IEnumerable<CarredObject> AllCarringObjects
        {
            get { return _carred.ToArray(); }
        }

        public bool ShieldClothed
        {
            get { return _carred.Exists(c => c.CarredRPGGameObject is Weapon && (c.CarredRPGGameObject as Weapon).Weapon_Type == WeaponType.shield); }
        }

        public bool SpearClothed
        {
            get { return _carred.Exists(c => c.CarredRPGGameObject.EntityProfile is WeaponProfileBase && (c.CarredRPGGameObject.EntityProfile as WeaponProfileBase).Weapon.Category == WeaponCategories.Spears); }
        }

        /// <summary>
        /// Carries the object in the slot its kind calls for: armour on the body, a shield in the
        /// left hand, a two-hand weapon in both hands, any other weapon in the right hand.
        /// </summary>
        public bool TryCarryObject(RPGGameObject obj)
        {
            if (obj is ClothArmor)
                return TryCarryObject(CarringType.onBody, obj);
            var weapon = obj as Weapon;
            if (weapon == null)
                return false;
            if (weapon.Weapon_Type == WeaponType.shield)
                return TryCarryObject(CarringType.inLeftHand, obj);
            if (weapon.Weapon_Type == WeaponType.twoHand)
                return TryCarryObject(CarringType.inBothHands, obj);
            return TryCarryObject(CarringType.inRightHand, obj);
        }

        /// <summary>
        /// Fails for null, for an object someone else carries and for a slot taken by another
        /// object; an object already carried here just moves to the slot.
        /// </summary>
        public bool TryCarryObject(CarringType type, RPGGameObject obj)
        {
            if (obj == null || (obj.CarredBy != null && obj.CarredBy != _human))
                return false;
            var own = _carred.Find(c => c.CarredRPGGameObject == obj);
            if (_carred.Exists(c => c != own && Competes(c.UsedClosingType, type)))
                return false;
            if (own != null)
            {
                own.UsedClosingType = type;
                return true;
            }
            _carred.Add(new CarredObject(type, obj));
            obj.CarredBy = _human;
            return true;
        }

        public void Breake(RPGGameObject obj)
        {
            if (_carred.RemoveAll(c => c.CarredRPGGameObject == obj) > 0)
                obj.CarredBy = null;
        }

        static bool Competes(CarringType t1, CarringType t2)
        {
            return t1 == t2 || (t1 == CarringType.inBothHands && t2 != CarringType.onBody)
                || (t2 == CarringType.inBothHands && t1 != CarringType.onBody);
        }
    }
}
