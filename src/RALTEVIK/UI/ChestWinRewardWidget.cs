/*
 * Shows progress toward a chest reward out of a fixed five wins and animates the latest win. Awake
 * sets the chest icon from the profile looked up by chestId. Each OnEnable writes the count text,
 * puts both bars at the count before this win and starts a two-stage LeanTween chain: the new bar
 * grows by one step, then its color fades back to the old-bar color. OnDisable cancels the tweens,
 * so the next enable starts the animation over.
 */
using PeldaTia.Framework.Data.Profiles.Items;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class ChestWinRewardWidget : MonoBehaviour
    {
        [SerializeField] private int chestId;
        [SerializeField] private Image chestIcon;

        [SerializeField] private Text winText;

        [SerializeField] private Image oldWinCountSlider;
        [SerializeField] private Image newWinCountSlider;

        [SerializeField] private Color sliderOldWinColor;
        [SerializeField] private Color sliderNewWinColor;

        private void Awake()
        {
            var chestProfile = EntityProfilesDb.GetProfile(chestId) as ChestProfile;
            chestIcon.sprite = chestProfile.GetSprite(SpriteUsageTypes.StoreUI);
        }

        private void OnEnable()
        {
            // curCount is the count before the latest win: with WinCountForChests of 3 the text
            // reads "3/5" and both bars start at 2/5 = 0.4.
            int curCount = PlayerDataManager.WinCountForChests - 1;
            int targetCount = PlayerDataManager.WinCountForChests;
            int maxCount = 5;

            var text = string.Format("{0}/{1}", targetCount, maxCount);
            winText.text = text;
            oldWinCountSlider.fillAmount = 1f * curCount / maxCount;
            newWinCountSlider.fillAmount = 1f * curCount / maxCount;
            newWinCountSlider.color = sliderNewWinColor;
            LaunchSliderAnimation();
        }
        
        public void LaunchSliderAnimation()
        {
            // Both tweens ignore time scale, so they still play while the game is paused. The
            // 1-second recolor starts only after the 3-second fill completes.
            LeanTween.value(gameObject, OnAnimationMoveUpdate, 0, 1, 3)
                .setIgnoreTimeScale(true)
                .setOnComplete(() =>
                    {
                        LeanTween.value(gameObject, OnAnimationRecolorUpdate, 0, 1, 1)
                            .setIgnoreTimeScale(true)
                            .setEaseOutQuart();
                    }
                );
        }

        private void OnAnimationMoveUpdate(float value)
        {
            int curCount = PlayerDataManager.WinCountForChests - 1;
            int maxCount = 5;

            // value runs from 0 to 1 over the tween, so with curCount 2 the bar moves from 0.4 to
            // 0.6.
            float newValue = (curCount + value) / maxCount;

            newWinCountSlider.fillAmount = newValue;
        }

        private void OnAnimationRecolorUpdate(float value)
        {
            newWinCountSlider.color = Lerp(sliderNewWinColor, sliderOldWinColor, value);
        }

        private Color Lerp(Color from, Color to, float lerp)
        {
            float r = Lerp(from.r, to.r, lerp);
            float g = Lerp(from.g, to.g, lerp);
            float b = Lerp(from.b, to.b, lerp);
            float a = Lerp(from.a, to.a, lerp);

            return new Color(r, g, b, a);
        }

        private float Lerp(float from, float to, float lerp)
        {
            return from + (to - from) * lerp;
        }

        private void OnDisable() 
        {
            LeanTween.cancel(gameObject);
        }
    }
}
