using UnityEngine;

namespace AdapterRPGtoTPC
{
    /// <summary>
    /// Marks a character as undead while its RPG object is undead or its undead delay runs;
    /// Shown holds whether the effect is on.
    /// </summary>
    public class UndeadVisualEffect : MonoBehaviour
    {
        HumanAdapter _adapter;

        public bool Shown { get; private set; }

        void Awake()
        {
            _adapter = GetComponent<HumanAdapter>();
        }

        void Update()
        {
            Shown = _adapter != null && _adapter.HumanRPGObject != null
                && (_adapter.HumanRPGObject.Undead || _adapter.UndeadDelay > 0f);
        }
    }
}
