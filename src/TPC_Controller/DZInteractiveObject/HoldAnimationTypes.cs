namespace TPC_Controller.DZInteractiveObject
{
    /// <summary>
    /// Hold pose written to the Animator's "HoldAnimation".
    /// </summary>
    public enum HoldAnimationTypes
    {
        neutral = 0,
        oneHandSword = 1,
        twoHandSword = 2
    }
}
