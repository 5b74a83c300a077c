using System.Collections.Generic;
using UnityEngine;

namespace DZTimeScale
{
    /// <summary>
    /// Sets Time.timeScale to the lowest registered limit, or back to 1 when none is left.
    /// A limit registered twice counts once.
    /// </summary>
    public static class TimeScaleManager
    {
        private static readonly List<TimeScaleLimit> limits = new List<TimeScaleLimit>();

        public static void Add(TimeScaleLimit limit)
        {
            if (!limits.Contains(limit))
                limits.Add(limit);
            Apply();
        }

        public static void Remove(TimeScaleLimit limit)
        {
            limits.Remove(limit);
            Apply();
        }

        private static void Apply()
        {
            float scale = 1f;
            foreach (var limit in limits)
                scale = Mathf.Min(scale, limit.MaxTimeScale);
            Time.timeScale = scale;
        }
    }
}
