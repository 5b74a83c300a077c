namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    /// <summary>
    /// A test that must pass before a game action runs.
    /// </summary>
    public interface IGameActionCondition
    {
        bool Check();
    }
}
