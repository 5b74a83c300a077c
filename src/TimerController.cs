/*
 * Shows the time left in the current battle as minutes and seconds on this object's Text and
 * updates it every frame. Setup is deferred half a second after enabling. An untimed battle
 * (Duration 0 or less) or a missing controller leaves the text empty until the next enable.
 */
using BattleGenerator;
using UnityEngine;
using UnityEngine.UI;


public class TimerController : MonoBehaviour
{
    private Text _timerText;
    private System.Action _updater;
    private void OnEnable()
    {
        _timerText = GetComponent<Text>();
        _timerText.text = string.Empty;
        Invoke("Init", 0.5f); 
    }

    private void OnDisable()
    {
        _updater = null;
    }

    private void Init()
    {
        if (GG2WaveSpawner.CurrentBattleController == null)
            return;

        if (GG2WaveSpawner.CurrentBattleController.Duration > 0)
            _updater = Work;
    }

    private void Update()
    {
        if (_updater == null)
            return;

        _updater();
    }

    private void Work()
    {
        if (GG2WaveSpawner.CurrentBattleController == null)
            return;

        var timer = GG2WaveSpawner.CurrentBattleController.Duration - GG2WaveSpawner.CurrentBattleController.Timer;
        // A remaining 125.6 s truncates to 125 and prints as 2:05.
        string resultText = string.Empty + (int)timer / 60;
        resultText += ":" + string.Format("{0:d2}", (int)timer % 60);

        _timerText.text = resultText;
    }
}
