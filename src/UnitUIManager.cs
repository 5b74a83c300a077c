/*
 * Creates a UnitUIController for every non-player, non-undead human that appears, picks one of two
 * scene templates at random and places the copy beside that template.
 */
using TPC_Controller.AI;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

public class UnitUIManager : MonoBehaviour
{
    [SerializeField] private UnitUIController _unitUIPrefub;
    [SerializeField] private UnitUIController _unitUIPrefub_alter;

    private void Start()
    {
        InteractiveObject.OnInteractiveObjectCreated += OnInterObjectCreated;
    }

    private void OnDestroy()
    {
        InteractiveObject.OnInteractiveObjectCreated -= OnInterObjectCreated;
    }

    private async void OnInterObjectCreated(InteractiveObject intrObj)
    {
        var objHuman = intrObj as Human;
        if (objHuman == null)
        {
            return;
        }

        // The handler yields here, so the character lookup below runs after the creation event has
        // returned rather than inside it.
        await System.Threading.Tasks.Task.Delay(1);

        var objRPGHuman = AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(objHuman.ObjTransform) as DZ_RPG_Engine.HumanCharacter;
        if (objRPGHuman == null || objRPGHuman.ControlledByPlayer || objRPGHuman.Undead)
        {
            return;
        }

        // Random.value lies between 0 and 1, so each template is picked about half the time.
        if (UnityEngine.Random.value > 0.5f)
        {
            Instantiate(_unitUIPrefub, _unitUIPrefub.transform.parent).Init(objRPGHuman);
        }
        else
        {
            Instantiate(_unitUIPrefub_alter, _unitUIPrefub_alter.transform.parent).Init(objRPGHuman);
        }
    }
}
