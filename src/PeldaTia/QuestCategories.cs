using System;

namespace PeldaTia
{
    /// <summary>
    /// Kind of quest; bit flags, so a quest list can show several kinds.
    /// </summary>
    [Flags]
    public enum QuestCategories
    {
        Story = 1,
        Daily = 2,
        PvP = 4
    }
}
