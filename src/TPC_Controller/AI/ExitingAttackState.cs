/*
 * Backs the AI off after a combo, then hands it to WaitingAttackState. Steps run on
 * Time.fixedTime: a roll on ChanceAfterComboDodge may sidestep left or right first, then comes a
 * back dodge, then a random wait from the job's exit interval.
 */
using UnityEngine;

namespace TPC_Controller.AI
{
    public class ExitingAttackState : BaseAttackState
    {
        private int _currentStep = 0;
        private float _nextTimeForStep = 1;
        
        public ExitingAttackState(AttackAIv2Job job) : base(job)
        {
        }
        public override void Start()
        {
            base.Start();
            _nextTimeForStep = Time.fixedTime + 1;
            if(_attackJob.AiController.Human.Actions.Moving.Move != null)
            {
                _attackJob.AiController.Human.Actions.Moving.Move.ForwardAxis = 0;
                _attackJob.AiController.Human.Actions.Moving.Move.StrafeAxis = 0;
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (_nextTimeForStep > Time.fixedTime)
                return;
            // During the final wait the state leaves early once the nav path is within attack
            // range.
            if(_currentStep > 1 && _attackJob.PathFinder.DistByNav < _attackJob.AttackDist)
            {
                NormalExit();
                return;
            }

            // On a hit the sidestep happens and the back dodge follows 1 s later. On a miss the
            // step advances at once, and the back dodge runs in this same Update.
            if (_currentStep == 0)
            {
                if(_attackJob.ChanceAfterComboDodge >= Random.value)
                {
                    if(_attackJob.AiController.Human.Actions.Moving.Dodge != null)
                    {
                        if (Random.value > 0.5f)
                            _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.left);
                        else
                            _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.right);
                    }
                }
                else
                    _currentStep++;
            }
            if(_currentStep == 1)
            {
                if (_attackJob.AiController.Human.Actions.Moving.Dodge != null)
                    _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.back);
                // Example: an exit interval of 0 to 5 waits anywhere from 0 to 5 s.
                _nextTimeForStep = Time.fixedTime + Random.Range(_attackJob.WaitOnExitMinInterval, _attackJob.WaitOnExitMaxInterval);
                _currentStep++;
                return;
            }

            if(_currentStep > 1)
            {
                NormalExit();
                return;
            }
            _nextTimeForStep = Time.fixedTime + 1;
            _currentStep++;
        }

        public override void NormalExit()
        {
            base.NormalExit();
            _attackJob.CurrentState = new WaitingAttackState(_attackJob);
        }
    }
}
