/*
 * A MonoBehaviour whose only callback, OnEnable, has an empty body.
 */
using DZ_RPG_Engine;
using UnityEngine;

namespace AdapterRPGtoTPC
{
    public class DisableObjectIfNoBloodMode : MonoBehaviour
    {
        private void OnEnable()
        {
        }
    }
}
