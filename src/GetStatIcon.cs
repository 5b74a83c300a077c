/*
 * On Start, shows the store UI sprite of the first stat profile whose stat type matches statType
 * on this object's Image; First throws if none matches.
 */
using System.Linq;
using PrilaVo.Framework.Profiles.Stats;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.UI;

public class GetStatIcon : MonoBehaviour
{
	[SerializeField] private StatTypes statType;

	void Start()
	{
		GetComponent<Image>().sprite = EntityProfilesDb
			.GetProfiles<StatProfileBase>()
			.First(x => x.Stat.StatModelProperty.First == statType)
			.GetSprite(SpriteUsageTypes.StoreUI);
	}
}
