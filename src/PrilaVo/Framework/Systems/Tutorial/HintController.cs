/*
 * A hint popup: Init puts the localized hint text into the first Text found in its children and
 * shows the object, and Remove destroys it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrilaVo.Framework.Systems.Tutorial
{
    public class HintController:MonoBehaviour
    {
        public void Init(TargetObjectData data)
        {
            GetComponentInChildren<Text>().text = RALTEVIK.UI.LocalizationUtility.GetText(data.hintText);
            gameObject.SetActive(true);
           
        }  
        public void Remove()
        {
            Destroy(gameObject);

        }

    }
}
