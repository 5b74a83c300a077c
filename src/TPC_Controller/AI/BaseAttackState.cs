/*
 * Base for the states AttackAIv2Job runs: it keeps the owning job, and NormalExit defaults to
 * Break so subclasses add their next-state switch after it.
 */
using UnityEngine;

namespace TPC_Controller.AI
{
    public class BaseAttackState
    {
        protected AttackAIv2Job _attackJob;

        public BaseAttackState(AttackAIv2Job job)
        {
            _attackJob = job;
        }


        public virtual void Start()
        {
        }

        public virtual void Update(float deltaTime)
        {

        }

        public virtual void NormalExit()
        {
            Break();
        }

        public virtual void Break()
        {
        }
    }
}
