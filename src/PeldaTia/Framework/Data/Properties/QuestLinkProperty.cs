/*
 * Lists prerequisite quest ids and an And or Or rule that decides whether they count as satisfied,
 * using each quest's status from PlayerDataManager.
 */
using System;
using System.Collections.Generic;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class QuestLinkProperty : TupleDuoBlueprint<List<int>, QuestActivationRules>
    {
        public QuestLinkProperty()
        {
            first = new List<int>();
            second = QuestActivationRules.And;
        }

        public QuestLinkProperty(List<int> questIds, QuestActivationRules rule) : base(questIds, rule)
        {
        }

        /// <summary>
        /// A quest counts when its status is Completed or RewardReceived. Under Or, the method
        /// returns true at the first such quest. Under And, all of them must count; for example,
        /// ids [5, 7] with only 5 done gives 1 of 2 and returns false. An empty list passes under
        /// either rule.
        /// </summary>
        public bool Check()
        {
            var counter = 0;

            for (var i = 0; i < First.Count; i++)
            {
                var status = PlayerDataManager.GetQuestStatus(First[i]);

                if (status == QuestStatus.Completed ||
                    status == QuestStatus.RewardReceived)
                {
                    if (Second == QuestActivationRules.Or)
                    {
                        return true;
                    }
                    counter++;
                }
            }

            if (counter == First.Count)
            {
                return true;
            }

            return false;
        }
    }
}
