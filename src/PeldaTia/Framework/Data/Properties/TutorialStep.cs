/*
 * One tutorial step: the dialogues to play, hint text, a notification id and the UI screen it
 * targets. The defaults are an empty list, an empty hint, no notification (-1) and
 * ScreenTypes.none. Dialogues can be replaced as a whole through its setter.
 */
using PeldaTia.Features.UI;
using System;
using System.Collections.Generic;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class TutorialStep
    {
        [UnityEngine.SerializeField]
        private List<DialogueComponent> dialogues;

        [UnityEngine.SerializeField]
        private string hintText;

        [UnityEngine.SerializeField]
        private int notifID;

        [UnityEngine.SerializeField]
        private UIController.ScreenTypes targetScreen;

        public TutorialStep()
        {
            dialogues = new List<DialogueComponent>();
            hintText = string.Empty;
            notifID = -1;
            targetScreen = UIController.ScreenTypes.none;
        }

        public List<DialogueComponent> Dialogues
        {
            get { return dialogues; }
            set { dialogues = value; }
        }

        public string HintText
        {
            get { return hintText; }
            set { hintText = value; }
        }

        public UIController.ScreenTypes TargetScreen
        {
            get { return targetScreen; }
            set { targetScreen = value; }
        }

        public int NotifId
        {
            get { return notifID; }
            set { notifID = value; }
        }
    }
}
