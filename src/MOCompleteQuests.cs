/*
 * Completes every active quest at once. For each quest it logs the quest, generates its rewards,
 * grants them to avatar 0 and marks it complete. After the loop it rechecks quest activation, then
 * finish and start dialogues, starts dialogs, and saves.
 */
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.QuestSystem;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Tests;
using RALTEVIK.UI;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class MOCompleteQuests : MonoBehaviour
{
    public void Complete()
    {
        // A copy: a finish dialogue started by a completion closes its quest, which leaves the list.
        var activeQuests = new System.Collections.Generic.List<Quest>(PlayerDataManager.ActiveQuests);

        foreach (var quest in activeQuests)
        {
            Debug.Log($"Quest {quest.QuestProfile.GetLocalizedName()} completed.");
            Debug.Log("Quest rewards");
            var rewards = PlayerDataManager.GenerateQuestRewards(quest.QuestProfile);
            PlayerDataManager.GetPlayerAvatar(0).AddRewards(rewards);
            PlayerDataManager.CompleteQuest(quest.QuestProfile);
        }

        // These checks run once after all completions, so quests and dialogues unlocked by any of
        // the completed quests are considered together.
        QuestController.Instance.CheckQuestsActivation();
        SingletonBlueprint<DialogControllerActivator>.Instance.CheckDialogs(DialogueOrders.OnFinish);
        SingletonBlueprint<DialogControllerActivator>.Instance.CheckDialogs(DialogueOrders.OnStart);
        SingletonBlueprint<DialogControllerActivator>.Instance.StartDialogs();
        // Saving comes last, so the stored data includes the rewards, the completions and any
        // activations made above.
        PlayerDataManager.Save();
    }
}
