/*
 * Tells whether two taking types compete for the same slot. Equal types always compete, and
 * both-hands competes with either single hand in either order. Left hand and right hand do not
 * compete with each other.
 */
using TPC_Controller;

namespace TPC_Controller.DZInteractiveObject
{
	public static class Extension
	{
		public static bool IsCompetitiv(this TakingTypes t1, TakingTypes t2)
		{
			if (t1 == t2)
			{
				return true;
			}
			if (t1 == TakingTypes.inBothHands)
			{
				if (t2 == TakingTypes.inRightHand || t2 == TakingTypes.inLeftHand)
				{
					return true;
				}
			}
			return (t1 == TakingTypes.inLeftHand && t2 == TakingTypes.inBothHands) || 
                   (t1 == TakingTypes.inRightHand && t2 == TakingTypes.inBothHands);
		}
	}
}
