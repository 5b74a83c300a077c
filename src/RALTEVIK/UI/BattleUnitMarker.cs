/*
 * Floats a marker above a character's head and turns it toward the main camera each frame. Init
 * stores the character transform and its head bone; the marker destroys itself when that bone is
 * gone, or when the kill event names this character as its second argument.
 */
using UnityEngine;
using UnityEngine.UI;
using PeldaTia;

namespace RALTEVIK.UI
{
    public class BattleUnitMarker : MonoBehaviour
    {

        [SerializeField] private float offset;

        private Transform currentTarget;

        private Transform currentCharacterTransform;

        void Start()
        {
            AdapterRPGtoTPC.HumanAdapter.OnKillingHum += HumanAdapterOnKillingHum;
        }

        void OnDestroy()
        {
            AdapterRPGtoTPC.HumanAdapter.OnKillingHum -= HumanAdapterOnKillingHum;
        }

        private void HumanAdapterOnKillingHum(DZ_RPG_Engine.HumanCharacter arg1, DZ_RPG_Engine.HumanCharacter arg2)
        {
            var t = AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(arg2);
            if (t == currentCharacterTransform)
            {
                Destroy(gameObject);
            }
        }

        public void Init(Sprite sprite,Transform target)
        {
            GetComponentInChildren<Image>().sprite = sprite;
            currentCharacterTransform = target;
            // Needs an Animator in the target's children with a humanoid head bone.
            currentTarget = target.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.Head).transform;
        }

        void Update()
        {
            if (currentTarget == null)
            {
                Destroy(gameObject);
                return;
            }
            // offset is in world units along the up axis.
            transform.position = currentTarget.position+Vector3.up* offset;
            transform.LookAt(Camera.main.transform);
        }
    }
}
