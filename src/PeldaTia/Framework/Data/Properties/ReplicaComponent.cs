/*
 * One line of a dialogue: an actor slot, text content, an order number and a placement. ActorId is
 * an index into the owning dialogue's actorIds list rather than a profile id, so its starting
 * value of 0 means the first actor. Content defaults to placeholder text and placement defaults to
 * Left.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class ReplicaComponent
    {
        [UnityEngine.SerializeField]
        private int actorId;

        [UnityEngine.SerializeField]
        private string content;

        [UnityEngine.SerializeField]
        private int order;

        [UnityEngine.SerializeField]
        private ReplicaPlacements placement;

        public ReplicaComponent()
        {
            content = "Replica content";
            order = 0;
            placement = ReplicaPlacements.Left;
        }

        public int ActorId
        {
            get { return actorId; }
            set { actorId = value; }
        }

        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        public ReplicaPlacements Placement
        {
            get { return placement; }
            set { placement = value; }
        }
    }
}
