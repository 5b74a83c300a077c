/*
 * Reports whether loading PlayFabSharedSettings assets from that Resources path finds at least
 * one, and holds the localization key for the failure text.
 */
using UnityEngine;

namespace PeldaTia.Core
{
    public class ApplicationDataIntegrity : MonoBehaviour
    {
         public static string LocalizationKey = "LoadResourcesFailed@UIText";

         public static bool IsSuccessData()
         {
             var array = Resources.LoadAll<PlayFabSharedSettings>("PlayFabSharedSettings");

             return array.Length > 0;
         }
    }
}
