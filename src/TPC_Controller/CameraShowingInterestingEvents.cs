using System;
using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// Tells the camera about moments worth showing: a kill the player's attack is about to make,
    /// and a kill that happened. Keeps the last one and raises it for whoever shows it.
    /// </summary>
    public static class CameraShowingInterestingEvents
    {
        public static Action<Transform, float> OnPredictKilling;
        public static Action<Transform> OnKilling;

        public static Transform LastTarget { get; private set; }
        public static float LastSlowTimeScale { get; private set; } = 1f;

        public static void OnPredictHumanKilling(Transform target, float slowTimeScale)
        {
            LastTarget = target;
            LastSlowTimeScale = slowTimeScale;
            if (OnPredictKilling != null)
                OnPredictKilling(target, slowTimeScale);
        }

        public static void OnHumanKilling(Transform target)
        {
            LastTarget = target;
            LastSlowTimeScale = 1f;
            if (OnKilling != null)
                OnKilling(target);
        }
    }
}
