/*
 * Scene component that polls one quest's status every frame and raises serialized UnityEvents from
 * it. Any status other than Completed or RewardReceived counts as incomplete. After OnComplete
 * fires, the completed flag stops polling for the rest of the component's life, so disabling and
 * re-enabling it does not fire OnComplete again.
 */
using PeldaTia.Framework.Data.Profiles.Quests;
using UnityEngine.Events;
using UnityEngine.UI;
using PrilaVo.Framework.Systems;
using PeldaTia;
using UnityEngine;
using UnityEngine.Serialization;

namespace RALTEVIK.UI
{
    /// <summary>
    /// Fires OnComplete once when the quest is completed or rewarded; until then
    /// OnIncomplete fires every frame.
    /// </summary>
    public class QuestFinishedEventHandler : MonoBehaviour
    {
        [SerializeField]
        private int questId;

        private bool completed;

        [SerializeField]
        private UnityEvent OnComplete = new UnityEvent();

        [SerializeField]
        private UnityEvent OnIncomplete = new UnityEvent();

        private void Update()
        {
            if (completed) return;
            QuestStatus status = PlayerDataManager.GetQuestStatus(questId);

            if (status == QuestStatus.Completed || status == QuestStatus.RewardReceived)
            {
                OnComplete?.Invoke();
                completed = true;
            }
            else
                OnIncomplete?.Invoke();
        }
    }
}
