/*
 * Test component: each time it is enabled, or when its "do test" context menu entry is run, it
 * clears all highlights. It then highlights every listed RectTransform with a placeholder hint,
 * and disabling it clears them again.
 */
using PrilaVo.Framework.Systems.Tutorial;
using UnityEngine;

public class TutorialTester : MonoBehaviour
{
    [SerializeField]
    private RectTransform[] _elementsTohighLight = new RectTransform[0];

    void Start()
    {

    }
    
    void Update()
    {

    }

    void OnEnable()
    {
        DoWork();
    }

    void OnDisable()
    {
        TutorialUIController.StopAllHighLight();
    }

    [ContextMenu("do test")]
    private void DoWork()
    {
        TutorialUIController.StopAllHighLight();
        foreach(RectTransform tr in _elementsTohighLight)
        {
            TutorialUIController.StartHighLightTargetObject(new TargetObjectData() { gameObject = tr.gameObject, hintText = "hint test text" });
        }
    }
}
