/*
 * Drives static blocker flags that decide which of the tutorial, the main menu camera and other
 * screens may act. Each frame it mirrors the tutorial UI block into the camera input flag and the
 * arena trigger. When the tutorial state or the camera lerp state changes, Recalc grants
 * privileges to one side. A tutorial in progress takes priority over a lerping camera, and if
 * neither applies, all blockers are cleared.
 */
using RALTEVIK.UI;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.Tutorial;
using PeldaTia;
using UnityEngine;

namespace PrilaVo.Framework.Systems
{
    public class SystemsPrivilegesManager : MonoBehaviour
    {
        /// <summary>
        /// The events are static, so the handler is removed in OnDestroy; otherwise they would keep
        /// calling this component after it is destroyed.
        /// </summary>
        private void Awake()
        {
            TutorialController.OnStateChanged += OnSomeChange;
            MainMenuCameraController.OnLerpingStateChanged += OnSomeChange;
        }
        
        private void OnDestroy()
        {
            TutorialController.OnStateChanged -= OnSomeChange;
            MainMenuCameraController.OnLerpingStateChanged -= OnSomeChange;
        }

        private void Update()
        {
            MainMenuCameraController.blockInput = TutorialUIController.IsUIBlocked();
            // Rewritten every frame, so the value Recalc sets for ArenaTrigger lasts only until
            // the next Update.
            ArenaTrigger.globalBlocker = TutorialController.TutorialInProgress() || TutorialUIController.IsUIBlocked();
        }
        
        private void OnSomeChange()
        {
            Recalc();
        }

        private void Recalc()
        {
        
            // Stays true until the fighting tutorial is completed and is only refreshed when one
            // of the two events fires.
            QuestElement.tutorialMode = !TutorialController.IsTutorialCompleted(TutorialTypes.fighting);
        
            if (TutorialController.TutorialInProgress())
            {
                PrivilegeToTutorial();
                return;
            }

            if (MainMenuCameraController.IsLerpingNow)
            {
                PrivilegeToMMCamera();
                return;
            }
                
            NoPrivileges();
        }

        private void PrivilegeToTutorial()
        {
            TutorialController.blockedByGlobal        = false;
            // Blocks the camera only during the startFight tutorial; CurrentTutorial must be set
            // whenever a tutorial is in progress.
            MainMenuCameraController.globalBlocker    = EntityTutorialActivator.CurrentTutorial.TutorialType == TutorialTypes.startFight; 
            ArenaTrigger.globalBlocker                = true;
            PvPStateChecker.GlobalBlocker             = true;
            SpecialScreensActivator.GlobalBlocker     = true;
        }

        private void PrivilegeToMMCamera()
        {
            // While the camera lerps, the tutorial is held back, and PvP and special screens stay
            // blocked.
            TutorialController.blockedByGlobal        = true;
            MainMenuCameraController.globalBlocker    = false;
            ArenaTrigger.globalBlocker                = false;
            PvPStateChecker.GlobalBlocker             = true;
            SpecialScreensActivator.GlobalBlocker     = true;
        }

        private void NoPrivileges()
        {
            TutorialController.blockedByGlobal        = false;
            MainMenuCameraController.globalBlocker    = false;
            ArenaTrigger.globalBlocker                = false;
            PvPStateChecker.GlobalBlocker             = false;
            SpecialScreensActivator.GlobalBlocker     = false;
        }
           
    }

}
