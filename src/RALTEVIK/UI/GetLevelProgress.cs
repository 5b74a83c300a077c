/*
 * Fills an Image with the player's XP progress, current XP divided by required XP, and animates
 * it. Awake sets the fill at once, and Update then moves it toward the target at 0.25 per second.
 * While the province screen is shown, an experience change spawns a floating "+N XP" text. That
 * callback is attached in Start and detached in OnDestroy.
 */
using RALTEVIK;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class GetLevelProgress : MonoBehaviour
    {
        #region prop

        [SerializeField] Text changeExpNotif;
        [SerializeField] Image image = null;

        #endregion

        #region setup

        void Awake()
        {
            // This is float division, so a required value of zero gives Infinity or NaN rather
            // than an exception.
            var totalProgress = ((float)PlayerDataManager.GetPlayerAvatar().GetXpCurrent() / (float)PlayerDataManager.GetPlayerAvatar().GetXpRequired());
            image.fillAmount = totalProgress;
        }

        void Start()
        {
            PlayerDataManager.GetPlayerAvatar().LevelController.OnExperienceChangedCallback+= LevelControllerOnExperienceChangedCallback;
        }

        private void OnDestroy()
        {
            PlayerDataManager.GetPlayerAvatar().LevelController.OnExperienceChangedCallback -= LevelControllerOnExperienceChangedCallback;
        }

        #endregion

        void Update()
        {
            var totalProgress = ((float) PlayerDataManager.GetPlayerAvatar().GetXpCurrent() / (float) PlayerDataManager.GetPlayerAvatar().GetXpRequired());
            // A target below the current fill plays as a wrap: with a fill of 0.9 and a target of
            // 0.1, the fill climbs to 1, snaps to 0, and then rises to 0.1.
            if (totalProgress < image.fillAmount)
            {
                if (image.fillAmount < 1f)
                {
                    // A step of 0.25 per second means a full bar takes four seconds.
                    image.fillAmount = Mathf.MoveTowards(image.fillAmount, 1f, 0.25f * Time.deltaTime);
                }
                else
                {
                    image.fillAmount = 0f;
                }
            }
            else
                image.fillAmount = Mathf.MoveTowards(image.fillAmount, totalProgress, 0.25f * Time.deltaTime);
        }

        void Test()
        {
            PlayerDataManager.GetPlayerAvatar().AddXp(50);
        }

        void LevelControllerOnExperienceChangedCallback(int val)
        {
            if (SingletonBlueprint<GameManager>.Instance.UIControl.CurrentScreen.ScreenType == PeldaTia.Features.UI
                    .UIController.ScreenTypes.province)
            {
                // Each notice is a clone of the serialized text under the same parent and is
                // activated explicitly.
                var newNotif = Instantiate(changeExpNotif, changeExpNotif.transform.parent);
                newNotif.gameObject.SetActive(true);
                newNotif.text = string.Format("+ {0} {1}", val, LocalizationUtility.GetText("XP"));
                // Moves down 100 units over 2 seconds and is destroyed when done; the 1.9 second
                // fade to alpha 0 ends just before that.
                LeanTween.moveY(newNotif.gameObject, newNotif.transform.position.y - 100f, 2f)
                    .setOnComplete(() => { Destroy(newNotif.gameObject); });
                LeanTween.colorText(newNotif.rectTransform, new Color(newNotif.color.r, newNotif.color.g, newNotif.color.b, 0f), 1.9f);
            }
        }
    }
}
