/*
 * Chooses one quality level on Awake from device memory and processor count.
 */
using UnityEngine;

namespace PeldaTia.Core
{
    public class AutoQualitySettings : MonoBehaviour
    {
        private void Awake()
        {
            // Sizes are in megabytes. For example, 2048 RAM with 512 video memory fails the first
            // test and gets Medium, while 1280 RAM with four cores gets Low.
            if(SystemInfo.systemMemorySize > 1536
               && SystemInfo.graphicsMemorySize >= 1024)
                QualitySettings.SetQualityLevel((int) QualityMode.VeryHigh);
            else if(SystemInfo.systemMemorySize > 1536)
                QualitySettings.SetQualityLevel((int) QualityMode.Medium);
            else if(SystemInfo.systemMemorySize > 1024
                    && SystemInfo.processorCount > 2)
                QualitySettings.SetQualityLevel((int) QualityMode.Low);
            else
                QualitySettings.SetQualityLevel((int) QualityMode.VeryLow);
                
        }
        
    }
}
