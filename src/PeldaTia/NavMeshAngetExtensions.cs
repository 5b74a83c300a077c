/*
 * Shortcuts that set a NavMeshAgent's speed and angular speed in one call, with an overload that
 * also sets stopping distance. All other agent settings stay as they were.
 */
using UnityEngine.AI;

namespace PeldaTia
{
    public static class NavMeshAngetExtensions
    {
        public static void SetupAgent(this NavMeshAgent agent, float speed, float angularSpeed)
        {
            agent.speed = speed;
            agent.angularSpeed = angularSpeed;
        }

        public static void SetupAgent(this NavMeshAgent agent, float speed, float angularSpeed, float stoppingDistance)
        {
            agent.speed = speed;
            agent.angularSpeed = angularSpeed;
            agent.stoppingDistance = stoppingDistance;
        }
    }
}
