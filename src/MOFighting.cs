/*
 * Two toggles whose setters copy the value into static HumanAdapter flags: no damage to the
 * player, and one-hit kills on mobs. The getters return only the local copy.
 */
using AdapterRPGtoTPC;
using UnityEngine;

public class MOFighting : MonoBehaviour
{
    private bool noDamage;
    private bool onePunchMan;

    public bool NoDamage
    {
        get => noDamage;
        set
        {
            noDamage = value;
            HumanAdapter.NoDamageToPlayer = value;
        }
    }

    public bool OnePunchMan
    {
        get => onePunchMan;
        set
        {
            onePunchMan = value;
            HumanAdapter.OneHitKillMob = value;
        }
    }

    private void Update()
    {
    }

}
