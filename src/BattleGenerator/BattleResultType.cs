namespace BattleGenerator
{
	/// <summary>
	/// How a battle ended.
	/// </summary>
	public enum BattleResultType
	{
		Win,
		Fail,
		Escape
	}
}
