/*
 * Binds a sound and a music slider and two mute buttons to the volumes in
 * GameManager.Instance.Audio. The buttons toggle a volume between 0 and 1 and copy the result into
 * their slider. The sliders write the volume and dim their button to half alpha when it reaches 0.
 */
using PeldaTia;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.UI;
namespace RALTEVIK.UI
{
    public class SettingsScreen : MonoBehaviour
    {
        [SerializeField] private Slider soundSlider;
        [SerializeField] private Slider musicSlider;
        [SerializeField] private Button soundButton;
        [SerializeField] private Button musicButton;

        private void Awake()
        {
            soundButton.onClick.AddListener(SoundButton_OnClick);
            musicButton.onClick.AddListener(MusicButton_OnClick);
            // The listener is added before the value is set, so a changed value runs the handler
            // and colors the button. When the stored volume equals the slider's current value, no
            // event fires and the button keeps its default color.
            soundSlider.onValueChanged.AddListener(SoundSlider_OnValueChanged);
            soundSlider.value = GameManager.Instance.Audio.SoundVolume;
            musicSlider.onValueChanged.AddListener(MusicSlider_OnValueChanged);
            musicSlider.value = GameManager.Instance.Audio.MusicVolume;
        }

        private void SoundButton_OnClick()
        {
            // Any volume above 0 becomes 0, and 0 becomes 1, e.g. 0.4 goes to 0 and then to 1, so
            // the earlier level is not restored.
            GameManager.Instance.Audio.SoundVolume = GameManager.Instance.Audio.SoundVolume > 0 ? 0 : 1;
            // Setting the slider fires SoundSlider_OnValueChanged when the value changes, which
            // writes the same volume back.
            soundSlider.value = GameManager.Instance.Audio.SoundVolume;
            soundButton.GetComponent<Image>().color =
                GameManager.Instance.Audio.SoundVolume > 0 ? Color.white : new Color(1, 1, 1, 0.5f);
        }

        private void MusicButton_OnClick()
        {
            GameManager.Instance.Audio.MusicVolume = GameManager.Instance.Audio.MusicVolume > 0 ? 0 : 1;
            musicSlider.value = GameManager.Instance.Audio.MusicVolume;
            musicButton.GetComponent<Image>().color =
                GameManager.Instance.Audio.MusicVolume > 0 ? Color.white : new Color(1, 1, 1, 0.5f);
        }

        /// <summary>
        /// Writes the slider value as the volume and dims the sound button to half alpha when it is
        /// 0.
        /// </summary>
        private void SoundSlider_OnValueChanged(float val)
        {
            GameManager.Instance.Audio.SoundVolume = val;
            soundButton.GetComponent<Image>().color =
                GameManager.Instance.Audio.SoundVolume > 0 ? Color.white : new Color(1, 1, 1, 0.5f);
        }

        private void MusicSlider_OnValueChanged(float val)
        {
            GameManager.Instance.Audio.MusicVolume = val;
            musicButton.GetComponent<Image>().color =
                GameManager.Instance.Audio.MusicVolume > 0 ? Color.white : new Color(1, 1, 1, 0.5f);
        }
    }
}
