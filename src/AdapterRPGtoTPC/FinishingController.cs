/*
 * Plays a finishing cutscene when HumanAdapter reports a kill. Start subscribes to that event and
 * creates an inactive child copy of each configured cutscene, and OnDestroy unsubscribes. When the
 * killer is player-controlled, a kill leads to a cutscene only once no living character of a
 * different fraction remains. The cutscene is then chosen by raycasting around the killer,
 * instantiated at the killer's pose, given both characters, and activated.
 */
using UnityEngine;
using PeldaTia;
using DZ_RPG_Engine;

namespace AdapterRPGtoTPC
{
    public class FinishingController : MonoBehaviour
    {
        [SerializeField]
        CutSceneContainer[] _scenes = new CutSceneContainer[0];
        
        void Start()
        {
            HumanAdapter.OnKillingHum += OnHumanKill;
            PreloadCutscenes();
        }

        private void PreloadCutscenes()
        {
            foreach (var k in _scenes)
            {
                var prefub = Instantiate<Transform>(k.scene.transform, transform);
                prefub.gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            HumanAdapter.OnKillingHum -= OnHumanKill;
        }

        private void OnHumanKill(HumanCharacter killer, HumanCharacter sacrefice)
        {
            if (killer.ControlledByPlayer)
            {
                var chars = RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>();
                foreach (var k in chars)
                {
                    // Any living character whose FractionMask differs from the killer's cancels
                    // the cutscene. Kills by characters that the player does not control skip this
                    // check.
                    if (k.FractionMask != killer.FractionMask && k.CurrentHealth > 0) return;
                }
            }
            var place = RPGGOTransformsManager.GetTransform(killer);
            var sacriceceholder = RPGGOTransformsManager.GetTransform(sacrefice);
            // TakeCutscene returns null when no container matches the probed direction together
            // with the default Swords weapon type.
            var scene = TakeCutscene(place.position,place.rotation);
            if (scene == null) return;
            var cs = Instantiate(scene.transform, place.position, place.rotation);
            var controller = cs.GetComponent<Cutscene>();
            // The killer is bound to output 0 and faces the victim; the victim is bound to output
            // 1 and faces the killer.
            controller.SetCharacter(place,0,sacriceceholder);
            controller.SetCharacter(sacriceceholder,1,place);
            controller.SetCameraLookTarget(place);
            // The bindings and playback run two LateUpdates after this activation.
            cs.gameObject.SetActive(true);
        }

        Cutscene TakeCutscene(Vector3 pos, Quaternion rot, WeaponCategories weaponType = WeaponCategories.Swords)
        {
            // Rays start one unit above the killer, reach 2 units, and use layer mask 1, which
            // tests only layer 0.
            Vector3 place = pos + Vector3.up;
            Directions dir = Directions.fromUp;
            // fromUp is kept when the forward ray hits, or when the right and left rays both hit.
            // Otherwise a clear right side gives fromRight, and if only the left side is clear the
            // result is fromLeft.
            if (Physics.Raycast(place, rot * Vector3.forward,2f,1))
                dir = Directions.fromUp;
            else if(!Physics.Raycast(place, rot * Vector3.right,2f,1))
                dir = Directions.fromRight;
            else if (!Physics.Raycast(place, rot * Vector3.left,2f,1))
                dir = Directions.fromLeft;

            // The first container whose direction and weapon type both match wins.
            foreach(var k in _scenes)
            {
                if (k.direction == dir && k.weaponType == weaponType)
                    return k.scene;
            }

            return null;
        }

        public enum Directions
        {
            fromRight,
            fromLeft,
            fromUp = 3
        }

        [System.Serializable]
        public struct CutSceneContainer
        {
            public Cutscene scene;
            public Directions direction;
            public WeaponCategories weaponType;
        }

    }
}
