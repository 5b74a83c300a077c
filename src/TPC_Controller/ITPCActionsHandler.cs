namespace TPC_Controller
{
    /// <summary>
    /// Receives the actions a character's abilities offer and withdraw.
    /// </summary>
    public interface ITPCActionsHandler
    {
        void AddTPCAction(TPCAbstractAction action);
        void RemoveTPCAction(TPCAbstractAction action);
    }
}
