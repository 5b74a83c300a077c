/*
 * Base condition that always passes; subclasses override Check.
 */
namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GameActionCondition : UnityEngine.MonoBehaviour, IGameActionCondition
    {
        public virtual bool Check()
        {
            return true;
        }
    }
}
