namespace BattleGenerator
{
	/// <summary>
	/// Kind of arena a battle was fought in: the content (PvE) arenas or a PvP duel.
	/// </summary>
	public enum ArenaType
	{
		Content,
		Pvp
	}
}
