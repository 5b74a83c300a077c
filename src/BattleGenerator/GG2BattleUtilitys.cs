using AdapterRPGtoTPC;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace BattleGenerator
{
	/// <summary>
	/// Helpers shared by the battle controllers.
	/// </summary>
	public static class GG2BattleUtilitys
	{
		/// <summary>
		/// Ends the fighting: every character loses its AI or player control and its move input.
		/// </summary>
		public static void StopAllCharacters()
		{
			foreach (var adapter in Object.FindObjectsOfType<HumanAdapter>())
			{
				adapter.ClearAI();
				var human = InteractiveObject.Get(adapter.transform) as Human;
				if (human == null || human.Actions.Moving.Move == null)
					continue;
				human.Actions.Moving.Move.ForwardAxis = 0f;
				human.Actions.Moving.Move.StrafeAxis = 0f;
				human.Actions.Moving.Move.TurnAxis = 0f;
			}
		}
	}
}
