/*
 * Holds three description strings for a quest's before-start, in-progress and on-complete states;
 * the last two end in a quest id.
 */
using PeldaTia.Framework.Data;
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class QuestDescriptionProperty : TupleTrioBlueprint<string, string, string>
    {
        public QuestDescriptionProperty()
        {
            index = "DescriptionBeforeStart@Quests";
            first = "DescriptionInProgress@Quest_";
            second = "DescriptionOnComplete@Quest_";
        }

        public QuestDescriptionProperty(string beforeStart, string inProgress, string onComplete) : base(beforeStart,
            inProgress, onComplete)
        {
        }

        public void UseQuestId(string id)
        {
            // Appends to whatever text is already there, so a second call adds the id again.
            // SetFromQuestId instead rebuilds all three strings from the fixed prefixes; for
            // example, id "12" gives "DescriptionInProgress@Quest_12".
            first += id;
            second += id;
        }

        public void SetFromQuestId(string id)
        {
            index = "DescriptionBeforeStart@Quests";
            first = "DescriptionInProgress@Quest_" + id;
            second = "DescriptionOnComplete@Quest_" + id;
        }
    }
}
