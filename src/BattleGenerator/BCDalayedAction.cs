using System;

namespace BattleGenerator
{
	/// <summary>
	/// An action a battle controller runs once its timer reaches Time.
	/// </summary>
	public class BCDalayedAction
	{
		public readonly float Time;
		public readonly Action Action;

		public BCDalayedAction(float time, Action action)
		{
			Time = time;
			Action = action;
		}
	}
}
