namespace TPC_Controller
{
    /// <summary>
    /// Condition values an ability returns from Codition(); above zero means active.
    /// </summary>
    public enum TPCCondition
    {
        AbilitieFight = 1 << 2
    }
}
