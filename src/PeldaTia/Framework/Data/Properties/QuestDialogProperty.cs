/*
 * Pairs a quest id with a DialogueOrders value; unlike its neighbours, it is not marked
 * Serializable.
 */
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties
{
    public class QuestDialogProperty : TupleDuoBlueprint<int, DialogueOrders>
    {
        public QuestDialogProperty(int questId, DialogueOrders order) : base(questId, order)
        {
        }
    }
}
