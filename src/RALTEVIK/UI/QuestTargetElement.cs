/*
 * Shows one quest target's progress as "current/target" text and as a slider set to their float
 * ratio, e.g. 3 and 4 give 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class QuestTargetElement : MonoBehaviour
    {
        [SerializeField] private Text progressText;
        [SerializeField] private Slider progressSlider;

        public void Init(int current, int target)
        {
            progressText.text = $"{current}/{target}";
            progressSlider.value = 1f * current / target;
        }
    }
}
