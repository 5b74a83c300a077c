/*
 * Instantiates the configured prefab under this object, moves the prefab's direct children onto
 * this object, then destroys the emptied prefab root. It then builds the ability tree from this
 * object's AbilityContainerObject with a new DataTPC for the character.
 */
using UnityEngine;
using TPC_Controller;

namespace TPC_Controller {
    public class AbilityInicializer : MonoBehaviour {
        [SerializeField]
        Transform _abilitysPrefub = null;
        public TPCAbstractAbility Init (Transform character) {
            if (_abilitysPrefub != null) {
                Transform abilitys = GameObject.Instantiate(_abilitysPrefub, transform);
                // Children are copied into an array first because reparenting changes childCount
                // and child indices during iteration.
                Transform[] childs = new Transform[abilitys.childCount];
                for (int i = 0; i < abilitys.childCount; i++) {
                    childs[i] = abilitys.GetChild(i);
                }
                for (int i = 0; i < childs.Length; i++) {
                    childs[i].SetParent(transform);
                }
                Destroy(abilitys.gameObject);
            }
            return GetComponent<AbilityContainerObject>().InitAbility(new DataTPC(character));
        }
    }
}
