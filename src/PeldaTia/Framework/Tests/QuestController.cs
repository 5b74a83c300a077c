/*
 * Keeps one quest coordinator alive across scenes. On its first Awake it hooks scene loads and
 * player level changes, loads the saved active quests and subscribes to their events; any later
 * copy destroys itself. Daily quests and locked-quest activation are rechecked on Start, on each
 * scene load and on each level change, and daily quests are also polled every second. Quest events
 * write back into PlayerDataManager: target progress is stored, and completion records the quest,
 * runs an activation pass and saves.
 */
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Quests;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.QuestSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PeldaTia.Framework.Tests
{
    public class QuestController : MonoBehaviour
    {
        private static QuestController instance;
        public static QuestController Instance => instance;

        private void Awake()
        {
            // Only the first instance subscribes to the handlers. A duplicate is destroyed without
            // subscribing, so each event reaches this class's handlers once.
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
                
                SceneManager.sceneLoaded += OnSceneWasLoaded;
                // Active quests are loaded and given handlers in Awake, before Start runs the
                // first activation pass.
                LoadActiveQuests();
                PlayerDataManager.OnLevelChanged += PlayerDataManagerOnLevelChanged;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        
        void Start()
        {
            CheckDailyQuests();
            CheckQuestsActivation();
            
            // Polls daily quests every second, starting after a one-second delay.
            InvokeRepeating(nameof(CheckDailyQuests), 1f, 1f);
        }

        public void CheckQuestsActivation()
        {
            bool save = false;
            
            QuestProfileBase[] quests = EntityProfilesDb.GetProfiles<QuestProfileBase>();
            foreach (var quest in quests)
            {
                var status = PlayerDataManager.GetQuestStatus(quest.Id);
                // The && short-circuits, so only Locked quests reach TryActivateQuest. A single
                // save then covers every quest activated in this pass.
                if (status == QuestStatus.Locked && TryActivateQuest(quest))
                    save = true;
            }

            if (save)
                PlayerDataManager.Save();
        }

        public void CheckDailyQuests()
        {
            // The || short-circuits: when a daily quest is cancelled, ReactivateDailyQuests is
            // left for a later call. A save happens only when either call reports true.
            var result = PlayerDataManager.TryCancelDailyQuest() || PlayerDataManager.ReactivateDailyQuests();
            if(result)
                PlayerDataManager.Save();
        }

        void LoadActiveQuests()
        {
            PlayerDataManager.LoadActiveQuests();

            // Null entries are skipped. Every loaded quest gets the same three handlers that
            // TryActivateQuest attaches to a newly activated quest.
            foreach (var quest in PlayerDataManager.ActiveQuests)
            {
                if (quest != null)
                {
                    quest.OnComplete += OnCompleteQuestHandler;
                    quest.OnChangeTargetProgress += OnChangeQuestTargetProgressHandler;
                    quest.OnCompleteTarget += OnCompleteQuestTargetHandler;
                    Debug.Log($"Quest [id: {quest.QuestProfile.Id} name: {quest.QuestProfile.GetLocalizedName()}] has been loaded.");
                }
            }
        }

        public bool TryActivateQuest(QuestProfileBase profile)
        {
            if (PlayerDataManager.CheckQuestActivation(profile))
            {
                // A null result means no quest was created, so no handlers are attached and the
                // method returns false.
                Quest newQuest = PlayerDataManager.ActivateQuest(profile, false);
                if (newQuest != null)
                {
                    newQuest.OnComplete += OnCompleteQuestHandler;
                    newQuest.OnChangeTargetProgress += OnChangeQuestTargetProgressHandler;
                    newQuest.OnCompleteTarget += OnCompleteQuestTargetHandler;
                    Debug.Log($"Quest [id: {profile.Id} name: {profile.GetLocalizedName()}] has been activated.");
                    return true;
                }
            }

            return false;
        }
        
        private static void PlayerDataManagerOnLevelChanged(int arg1, int arg2)
        {
            // This handler is static, so it reaches the quest checks through the stored instance;
            // the two level arguments are ignored.
            instance.CheckDailyQuests();
            instance.CheckQuestsActivation();
        }

        private void OnSceneWasLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            CheckDailyQuests();
            CheckQuestsActivation();
        }
        
        private void OnCompleteQuestHandler(Quest quest)
        {
            Debug.Log($"Quest {quest.QuestProfile.GetLocalizedName()} completed.");
            Debug.Log("Quest rewards");
            
            // Completion is recorded before CheckQuestsActivation, so that pass sees the updated
            // status, and the final Save writes both changes.
            PlayerDataManager.CompleteQuest(quest.QuestProfile);
            CheckQuestsActivation();
            PlayerDataManager.Save();

        }
        
        private void OnChangeQuestTargetProgressHandler(Quest quest, QuestTarget questTarget)
        {
            Debug.Log($"Quest target {quest.QuestProfile.GetLocalizedName()} progress : {questTarget.CurrentProgress}.");
            // Progress is written to player data but not saved here; it is persisted by the next
            // Save call.
            PlayerDataManager.SetQuestTargetProgress(quest.QuestProfile.Id, questTarget.Id, questTarget.CurrentProgress);
        }
        
        private void OnCompleteQuestTargetHandler(Quest quest, QuestTarget questTarget)
        {
            Debug.Log($"Quest target {quest.QuestProfile.GetLocalizedName()} completed.");
        }
    }
}
