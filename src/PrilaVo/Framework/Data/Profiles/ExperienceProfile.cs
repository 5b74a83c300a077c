/*
 * Experience profile with no members of its own; all behaviour comes from EntityProfileInGame.
 */
using PeldaTia.Framework.Data.Profiles;

namespace PrilaVo.Framework.Data.Profiles {
	
	public class ExperienceProfile : EntityProfileInGame {
		
	}
}
