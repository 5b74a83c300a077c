namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    /// <summary>
    /// One step that a game actions controller runs until it reports Finished.
    /// </summary>
    public interface IGameAction
    {
        bool Finished { get; }
        void Execute();
        void UpdateAction();
        bool CheckConditions();
    }
}
