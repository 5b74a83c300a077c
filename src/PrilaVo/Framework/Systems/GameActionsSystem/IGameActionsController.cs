namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    /// <summary>
    /// Runs a queue of game actions one after another.
    /// </summary>
    public interface IGameActionsController
    {
        void Execute();
        void AddAction(IGameAction action);
        void RemoveAction(IGameAction action);
    }
}
