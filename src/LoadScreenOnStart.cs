/*
 * Switches the UI to the configured screen once the delay has passed, then removes this component.
 */
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using UnityEngine;

public class LoadScreenOnStart : MonoBehaviour
{
    [SerializeField]
    UIController.ScreenTypes _screenType = UIController.ScreenTypes.fighting;
    [SerializeField]
    float _delay = 1;
    float _timeToDo;

    void Start()
    {
        // Unscaled time keeps the delay running even while Time.timeScale is zero.
        _timeToDo = Time.unscaledTime + _delay;
    }

    
    void Update()
    {
        if (Time.unscaledTime > _timeToDo)
        {
            Load();
            // Destroying only this component stops Update so the switch happens once, while the
            // GameObject stays.
            Destroy(this);
        }
    }

    void Load()
    {
        GameManager.Instance.UIControl.SwitchScreen(_screenType); 
    }
}
