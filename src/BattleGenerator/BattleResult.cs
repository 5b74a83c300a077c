/*
 * Holds the outcome of one battle: the arena, the mobs killed, the arena type, a custom counter
 * and the result kind. Callers that leave out the last two get a counter of 0 and an Escape
 * result, and the killed list is kept by reference, not copied.
 */
using System.Collections.Generic;
using BattleGenerator;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BattleGenerator
{
	public class BattleResult
	{
		public ArenaProfileBase arenaProfile;
		public List<MobProfileBase> killedMobs;
		public int customCounter;
		public BattleResultType resultType;
		public ArenaType arenaType;

		public BattleResult(ArenaProfileBase arenaProfileBase, List<MobProfileBase> killedMobs, ArenaType type, int customCounter = 0, BattleResultType resultType = BattleResultType.Escape)
		{
			arenaType = type;
			arenaProfile = arenaProfileBase;
			this.killedMobs = killedMobs;
			this.customCounter = customCounter;
			this.resultType = resultType;
		}
	}
}
