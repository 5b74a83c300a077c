/*
 * Makes an AI human walk up to an InteractiveObject and pick it up with the requested TakingTypes.
 * Each Update, at most every 0.1 s, it breaks if the object already has active interactions, and
 * otherwise steers toward it. It then starts the first matching TakeInteraction the human can
 * perform. Failing that, it checks the human's active holds: holding this object completes the
 * job, while holding another one with a competing taking type breaks it.
 */
using UnityEngine;
using TPC_Controller.DZInteractiveObject;
using UnityEngine.AI;

namespace TPC_Controller.AI
{
    public class TakeObjectAIJob : AbstractAIJob
    {
        InteractiveObject _objectForTake;
        TakingTypes _takeType = TakingTypes.inRightHand;
        float nextTimeUpdate;
        float updateInterval = 0.1f;

        public TakeObjectAIJob()
        {
        }

        public InteractiveObject ObjectForTake
        {
            get
            {
                return _objectForTake;
            }

            set
            {
                _objectForTake = value;
            }
        }

        public TakingTypes TakeType
        {
            get
            {
                return _takeType;
            }

            set
            {
                _takeType = value;
            }
        }

        public override void Update(float deltaTime)
        {
            // Checked before the timer, so a null target ends the job without waiting for the
            // interval.
            if (_objectForTake == null)
            {
                Break();
                return;
            }

            if (Time.time < nextTimeUpdate)
            {
                return;
            }
            nextTimeUpdate = Time.time + updateInterval;
            // An object already in some interaction is treated as unavailable.
            if (_objectForTake.ActiveInteractions.Length > 0)
            {
                Break();
                return;
            }
            if (_aiController.Human.Actions.Moving.Move != null)
            {
                // Object position in the agent's local space: z ahead, x to the side.
                var dir = _aiController.transform.InverseTransformPoint(_objectForTake.ObjTransform.position);
                if (dir.magnitude > 0.5f)
                {
                    // Forward is clamped so the approach is at most half speed; e.g. local dir (0,
                    // 0, 2) normalizes to z = 1 and is clamped to 0.5.
                    _aiController.Human.Actions.Moving.Move.ForwardAxis = Mathf.Clamp(dir.normalized.z, -0.5f, 0.5f);
                    _aiController.Human.Actions.Moving.Move.TurnAxis = dir.normalized.x;
                }
                else
                {
                    Break();
                }
            }
            // Only a take on this exact object with the requested taking type is started;
            // returning leaves the hold check for a later tick.
            foreach (Interaction intr in _aiController.Human.GetPosibleInteractions(_objectForTake))
            {
                if (intr is TakeInteraction)
                {
                    if (intr.SubmessiveObject == _objectForTake && (intr as TakeInteraction).TakingType == _takeType)
                    {
                        intr.Start();
                        return;
                    }
                }
            }

            // Completion is detected from the resulting HoldInteraction, not from the take itself.
            foreach (Interaction intr in _aiController.Human.ActiveInteractions)
            {
                if (intr is HoldInteraction)
                {
                    var holdInt = intr as HoldInteraction;
                    if (holdInt.SubmessiveObject == _objectForTake)
                    {
                        Complite(true);
                        return;
                    }
                    else if (Extension.IsCompetitiv(holdInt.TakingType, _takeType))
                    {
                        Break();
                        return;
                    }
                }
            }
        }

        public override void Complite(bool result)
        {
            // The axes are zeroed so the character stops once the job ends.
            base.Complite(result);
            if (_aiController.Human.Actions.Moving.Move != null)
            {
                _aiController.Human.Actions.Moving.Move.ForwardAxis = 0;
                _aiController.Human.Actions.Moving.Move.TurnAxis = 0;
                _aiController.Human.Actions.Moving.Move.StrafeAxis = 0;
            }
        }
    }
}
