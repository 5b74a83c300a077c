/*
 * A health bar, optional rage bar and damage popups that follow one non-player unit. Init binds it
 * to a character: it resolves the unit's transform, subscribes to the character's health and rage
 * events and to the global damage event, refreshes both bars and activates the object. Update then
 * tracks the unit's position and destroys this UI once the unit's transform is gone.
 */
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using UnityEngine.UI;


public class UnitUIController : MonoBehaviour
{
    [Header("Elements:")]
    [SerializeField] private Image _healthBar;
    [SerializeField] private Image _rageBar;

    [SerializeField] private GameObject _damagElement;

    private Transform _unitTransform;
    private DZ_RPG_Engine.HumanCharacter _unitCharacter;

    [Header("Health colors:")]
    [SerializeField] private Color32 fullColor = Color.green;
    [SerializeField] private Color32 midColor = Color.yellow;
    [SerializeField] private Color32 lowColor = Color.red;

    private Vector3 _canvasScale = Vector3.one;

    private void OnEnable()
    {
        _healthBar.color = fullColor;
    }

    private void Update()
    {
        if (_unitTransform == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = _unitTransform.position;
    }

    private void OnDestroy()
    {
        _unitCharacter.OnHealthChange -= OnHealthChange;
        TPCGlobalEventSystem.OnDamage -= OnDamage;
    }

    public void Init(DZ_RPG_Engine.HumanCharacter humChar)
    {
        _unitCharacter = humChar;
        _unitTransform = AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(_unitCharacter);

        _unitCharacter.OnHealthChange += OnHealthChange;
        _unitCharacter.OnRageChange += OnRageChange;
        TPCGlobalEventSystem.OnDamage += OnDamage;

        OnHealthChange(_unitCharacter.HealthPercent);
        OnRageChange();

        _canvasScale = GetComponentInParent<Canvas>().transform.lossyScale;

        gameObject.SetActive(true);
    }

    private void OnHealthChange(float delta)
    {
        _healthBar.fillAmount = _unitCharacter.HealthPercent;

        // The three checks run in order and the last match wins, so at 0.7 the bar takes the mid
        // color and at exactly 0.45 it takes the low color.
        if (_unitCharacter.HealthPercent == 1 || _unitCharacter.HealthPercent >= 0.7f)
        {
            _healthBar.color = fullColor;
        }
        if (_unitCharacter.HealthPercent <= 0.7f && _healthBar.fillAmount >= 0.45f)
        {
            _healthBar.color = midColor;
        }
        if (_unitCharacter.HealthPercent <= 0.45f)
        {
            _healthBar.color = lowColor;
        }

        // A zero delta only refreshes the bar; any other change with an empty bar schedules this
        // UI's removal one second later.
        if (delta == 0)
        {
            return;
        }

        if (_healthBar.fillAmount == 0)
        {
            Destroy(gameObject, 1);
        }
    }

    private void OnDamage(DamageParameters damag, InteractiveObject obj)
    {
        // The damage event is global, so only hits whose target transform matches this unit spawn
        // a popup.
        if (damag.Target.ObjTransform != AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(_unitCharacter))
            return;

        // The popup is a copy of a template element, placed as a sibling at the template's
        // position and shown as a negative whole number, in red on crits.
        Transform dmg = Instantiate(_damagElement, transform.parent).transform;
        dmg.position = _damagElement.transform.position;
        Text t = dmg.GetComponentInChildren<Text>();
        t.text = "-" + (int)damag.ValueDamag;
        if (damag.IsCrit)
            t.color = Color.red;
        dmg.gameObject.SetActive(true);
    }

    private void OnRageChange() 
    {
        if (_rageBar == null)
        {
            return;
        }
        _rageBar.fillAmount = (int)_unitCharacter.CurrentRage / _unitCharacter.MaxRage;
    }
}
