namespace PeldaTia
{
    /// <summary>
    /// Action a quest target counts.
    /// </summary>
    public enum QuestActionCategories
    {
        KillMob,
        CollectItem,
        BuyItem,
        EquipItem,
        UseItem,
        OpenArena,
        OpenProvince,
        StatTraining,
        WinPvp
    }
}
