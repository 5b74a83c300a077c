/*
 * Shows the localized name and whole-number value of one stat of the player-controlled human
 * character in a Text, rewriting it every frame. The character is looked up among all registered
 * humans on enable and again each frame while none is set. While the component is enabled, any
 * human raised by the generator's creation event replaces it.
 */
using System.Linq;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using PeldaTia.Project.Features.Stats.Data;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
	public class GetStats : MonoBehaviour
	{
		private int currentValue;
		[SerializeField] private PeldaTia.StatTypes statType;
		Text currentText;
		private HumanCharacter humanCharacter;

		private void OnEnable()
		{
			// Subscribed only while enabled; OnDisable removes the same handler.
			RPGObjectByDataBaseGenerator.OnGenerateHuman += RpgObjectByDataBaseGeneratorOnGenerateHuman;
			var list = RPGGOTransformsManager.GetAllRPG<HumanCharacter>();
			if (list.Length > 0)
			{
				// Stays null when characters exist but none is controlled by the player.
				humanCharacter = list.FirstOrDefault(x => x.ControlledByPlayer);
			}
		}

		private void OnDisable()
		{
			RPGObjectByDataBaseGenerator.OnGenerateHuman -= RpgObjectByDataBaseGeneratorOnGenerateHuman;
		}

		void Awake()
		{
			if (!currentText)
			{
				currentText = GetComponent<Text>();
			}
		}

		// Update is called once per frame
		void Update()
		{
			if (humanCharacter == null)
			{
				var list = RPGGOTransformsManager.GetAllRPG<HumanCharacter>();
				if (list.Length > 0)
				{
					humanCharacter = list.FirstOrDefault(x => x.ControlledByPlayer);
				}

				// A frame that finds the character only stores it, so the text is first written on
				// the next frame.
				return;
			}

			if (currentText != null)
			{
				foreach (StatBase stat in humanCharacter.StatsController.Stats)
				{
					if (stat.Type == statType)
					{
						// The key is the stat name with @Stats appended, and {1:0} rounds to no
						// decimals, so a value of 12.6 shows as 13.
						var val = string.Format("{0} {1:0}", LocalizationUtility.GetText(stat.Name + "@Stats"),
							stat.StatValue);
						currentText.text = val;
						// Only the first stat of the matching type is shown.
						break;
					}
				}
			}
		}

		private void RpgObjectByDataBaseGeneratorOnGenerateHuman(HumanCharacter obj)
		{
			// The new human is taken whether or not the player controls it.
			humanCharacter = obj;
		}
	}
}
