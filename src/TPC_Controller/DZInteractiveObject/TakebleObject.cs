/*
 * Represents an item a Human can pick up through TakeInteractionBuilder components placed under
 * it. ChecPosibleToTake decides whether a requested taking type is reachable from the item's
 * current hold state and caches the builder that matched. StartTakeInteraction then queues and
 * breaks competing holds on the human before starting that cached builder. Whenever a hold
 * interaction on the item is added or removed, physics is switched off while any hold or take
 * interaction targets the item, and back on otherwise. Turning physics back on also schedules the
 * item to leave its parent on the next Update.
 */
using UnityEngine;
using UnityEngine.AI;
using RootMotion.FinalIK;

namespace TPC_Controller.DZInteractiveObject
{
    public class TakebleObject : InteractiveObject
    {
        private HoldAnimationTypes _holdAnimationType;
        private Human _human;
        private bool _physicEnebled = true;
        /// <summary>
        /// Written by ChecPosibleToTake on success and used by StartTakeInteraction right after it,
        /// so the check must come just before the start, with the same human and type.
        /// </summary>
        private TakeInteractionBuilder _lastTakeInteractionBuilder;
        /// <summary>
        /// Set when physics turns on, cleared when it turns off, and consumed by Update.
        /// </summary>
        private bool _detachObjectInNextUpdate;

        public TakebleObject(Transform takebleObjectTransform) : base(takebleObjectTransform)
        {
            // Without a transform, no builder is initialized.
            if (ObjTransform == null)
            {
                return;
            }
            foreach (var builder in ObjTransform.GetComponentsInChildren<TakeInteractionBuilder>())
            {
                builder.Init(this);
            }
        }

        bool PhysicEnebled
        {
            get
            {
                return _physicEnebled;
            }
            set
            {
                // Work happens only on a real change, so setting the same value again leaves
                // rigidbodies and colliders alone.
                if (_physicEnebled != value)
                {
                    foreach (var r in ObjTransform.GetComponentsInChildren<Rigidbody>())
                    {
                        // Bodies are kinematic while physics is off. Velocities are reset in both
                        // directions, so a released item starts at rest.
                        r.isKinematic = !value;
                        r.velocity = Vector3.zero;
                        r.angularVelocity = Vector3.zero;
                    }
                    foreach (var col in ObjTransform.GetComponentsInChildren<Collider>())
                    {
                        if (value)
                        {
                            // OverlapBox takes half extents, so this is a 2-unit cube centered on
                            // the item. Each overlapping collider not on layer 0 stops colliding
                            // with each of the item's colliders, and that ignore stays set after
                            // this call.
                            foreach (var overlapedColider in Physics.OverlapBox(ObjTransform.position, Vector3.one))
                            {
                                if (overlapedColider.gameObject.layer == 0)
                                    continue;
                                Physics.IgnoreCollision(overlapedColider, col, true);
                            }
                        }
                        col.enabled = value;
                    }
                    if (value)
                    {
                        foreach (var r in ObjTransform.GetComponentsInChildren<InteractionObject>())
                        {
                            // Moves each InteractionObject's targets root back under the item,
                            // keeping its world pose.
                            r.targetsRoot.SetParent(ObjTransform, true);
                        }
                        // The item itself is unparented one Update later, not here.
                        _detachObjectInNextUpdate = true;
                    }
                    else
                    {
                        _detachObjectInNextUpdate = false;
                    }
                }
                _physicEnebled = value;
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (_detachObjectInNextUpdate)
            {
                // Keeps the world pose when leaving the parent.
                ObjTransform.SetParent(null, true);
                _detachObjectInNextUpdate = false;
            }
        }

        /// <summary>
        /// Fails if any active interaction is mastered by another object. The current taking type
        /// comes from a hold interaction on the item (the last one found), or none. When the item
        /// is not held, it must be within 8 units of the human's root. Then the first builder whose
        /// AvalibleFromTakingType equals the current type and whose TakingType equals the request
        /// is cached. Example: held inRightHand, asking for inBothHands needs a builder with
        /// inRightHand as source and inBothHands as target.
        /// </summary>
        public bool ChecPosibleToTake(Human human, TakingTypes type)
        {
            TakingTypes takingType = TakingTypes.none;
            foreach (var interaction in ActiveInteractions)
            {
                if (interaction.MasterObject != human)
                {
                    return false;
                }
                if (interaction is HoldInteraction)
                {
                    takingType = (interaction as HoldInteraction).TakingType;
                }
            }
            if (takingType == TakingTypes.none)
            {
                if (Vector3.Distance(ObjTransform.position, human.ObjTransform.position) > 8f)
                {
                    return false;
                }
            }
            foreach (var builder in ObjTransform.GetComponentsInChildren<TakeInteractionBuilder>())
            {
                if (builder.AvalibleFromTakingType == takingType && builder.TakingType == type)
                {
                    _lastTakeInteractionBuilder = builder;
                    return true;
                }
            }
            return false;
        }

        public bool StartTakeInteraction(Human human, TakingTypes type, bool initMode = false)
        {
            // Init path for the none type: the first builder of type none is started without range
            // or ownership checks. If there is no such builder, holds on the item are broken
            // instead. Both branches report success.
            if (type == TakingTypes.none && initMode)
            {
                foreach (var builder in ObjTransform.GetComponentsInChildren<TakeInteractionBuilder>())
                {
                    if (builder.TakingType == TakingTypes.none)
                    {
                        builder.StartInteraction(human, initMode);
                        return true;
                    }
                }
                foreach (var interact in ActiveInteractions)
                {
                    if (interact is HoldInteraction && interact.SubmessiveObject == this)
                    {
                        interact.Break();
                    }
                }
                return true;
            }
            if (!ChecPosibleToTake(human, type))
            {
                return false;
            }

            _human = human;

            // Every hold this human masters is tested against the new type before the builder
            // starts, so clashing hands are already queued on the stop stack.
            foreach (var interaction in human.ActiveInteractions)
            {
                HoldInteraction holding = interaction as HoldInteraction;
                if (holding != null && holding.MasterObject == human)
                {
                    StopConcurentBodyEffectors(holding, type, human);
                }
            }
            _lastTakeInteractionBuilder.StartInteraction(human, initMode);

            return true;
        }

        public override void AddActiveInteraction(Interaction interaction)
        {
            base.AddActiveInteraction(interaction);
            if (interaction is HoldInteraction && interaction.SubmessiveObject == this)
            {
                RecalcPhysic();
            }
        }

        public override void RemoveActiveInteraction(Interaction interaction)
        {
            base.RemoveActiveInteraction(interaction);
            if (interaction is HoldInteraction && interaction.SubmessiveObject == this)
            {
                RecalcPhysic();
                // Losing the hold also ends the first take interaction still targeting the item.
                foreach (var takeInterc in ActiveInteractions)
                {
                    if (takeInterc is TakeInteraction && (takeInterc as TakeInteraction).SubmessiveObject == this)
                    {
                        (takeInterc as TakeInteraction).Break();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Physics stays off while any hold or take interaction has this item as its receiving
        /// object.
        /// </summary>
        void RecalcPhysic()
        {
            bool enebled = false;
            foreach (var interact in ActiveInteractions)
            {
                if ((interact is HoldInteraction || interact is TakeInteraction) && interact.SubmessiveObject == this)
                {
                    enebled = true;
                    break;
                }
            }
            PhysicEnebled = !enebled;
        }

        /// <summary>
        /// When IsCompetitiv reports a clash, the hands used by the old hold are queued for
        /// Human.Update, which stops one per call. For both hands, the left is pushed first, so the
        /// right is stopped first. The old hold is then broken.
        /// </summary>
        void StopConcurentBodyEffectors(HoldInteraction otherHolding, TakingTypes TakingType, Human human)
        {
            if (TakingType.IsCompetitiv(otherHolding.TakingType))
            {
                switch (otherHolding.TakingType)
                {
                    case TakingTypes.inBothHands:
                        human.StopStack.Push(FullBodyBipedEffector.LeftHand);
                        human.StopStack.Push(FullBodyBipedEffector.RightHand);
                        break;
                    case TakingTypes.inLeftHand:
                        human.StopStack.Push(FullBodyBipedEffector.LeftHand);
                        break;
                    case TakingTypes.inRightHand:
                        human.StopStack.Push(FullBodyBipedEffector.RightHand);
                        break;
                }
                otherHolding.Break();
            }
        }
    }
}
