/*
 * Grade profile with no members of its own; it relies entirely on EntityProfileInGame.
 */
namespace PeldaTia.Framework.Data.Profiles {
	public class GradeProfile :EntityProfileInGame {
		
    }
}
