/*
 * Defines which mobs and arenas a quest spawn applies to: each side has a rule plus a list of
 * concrete ids. The defaults are the Concrete mob rule with an empty mob list, and all arenas.
 * Both lists have getters only, so callers edit them in place rather than replacing them.
 */
using System;
using System.Collections.Generic;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class QuestSpawnComponent
    {
        [UnityEngine.SerializeField]
        private QuestSpawnMobRules mobRule;

        [UnityEngine.SerializeField]
        private List<int> concreteMobs;

        [UnityEngine.SerializeField]
        private QuestSpawnArenaRules arenaRule;

        [UnityEngine.SerializeField]
        private List<int> concreteArenas;

        public QuestSpawnComponent()
        {
            mobRule = QuestSpawnMobRules.Concrete;
            concreteMobs = new List<int>();
            arenaRule = QuestSpawnArenaRules.AllArenas;
            concreteArenas = new List<int>();
        }

        public QuestSpawnMobRules MobRule
        {
            get { return mobRule; }
            set { mobRule = value; }
        }

        public List<int> ConcreteMobs
        {
            get { return concreteMobs; }
        }

        public QuestSpawnArenaRules ArenaRule
        {
            get { return arenaRule; }
            set { arenaRule = value; }
        }

        public List<int> ConcreteArenas
        {
            get { return concreteArenas; }
        }
    }
}
