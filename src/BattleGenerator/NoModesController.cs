/*
 * Battle controller for the Normal and None arena modes; it adds nothing to the base class and
 * only passes the root and arena through.
 */
using BattleGenerator;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Project.Features.Stats.Data;

namespace BattleGenerator
{
	public class NoModesController : GG2BaseBattleController
	{
		public NoModesController(UnityEngine.Transform root, ArenaProfileBase arena) : base(root, arena) {}
	}
}
