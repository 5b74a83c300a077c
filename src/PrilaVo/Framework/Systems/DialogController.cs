/*
 * Walks a dialogue one replica at a time, keeping the current index and passing it to the dialogue
 * component's getters. Callers check HasNextReplica and call NextReplica to advance; the index
 * never passes the last replica.
 */
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PrilaVo.Framework.Systems
{
    public class DialogController
    {
        private DialogueComponent dialogData;
        /// <summary>
        /// Starts at 0, the first replica.
        /// </summary>
        private int currentReplica;

        public DialogController(DialogueComponent dialogData)
        {
            this.dialogData = dialogData;
        }

        public void NextReplica()
        {
            // With 3 replicas the index goes 0, 1, 2 and then stays at 2; with none it stays at 0.
            if (currentReplica < dialogData.Replicas.Count - 1)
            {
                currentReplica++;
            }
        }
        
        public bool HasNextReplica()
        {
            // Uses the same bound as NextReplica, so it is false once the last replica is shown.
            return  currentReplica < dialogData.Replicas.Count-1;
        }

        public Sprite GetCurrentReplicaSprite()
        {
            return dialogData.GetCurrentReplicaSprite(currentReplica);
        }

        public string GetCurrentReplicaContent()
        {
            return dialogData.GetCurrentReplicaContent(currentReplica);
        }

        public ReplicaPlacements GetCurrentReplicaPlacement()
        {
           return dialogData.GetCurrentReplicaPlacement(currentReplica);
        }

        public string GetCurrentReplicaActorName()
        {
            return dialogData.GetCurrentReplicaActorName(currentReplica);
        }

        public DialogueOrders GetCurrentDialogOrder()
        {
            // The order belongs to the whole dialogue, so no index is passed.
            return dialogData.GetCurrentDialogOrder();
        }

    }
}
