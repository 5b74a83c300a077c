/*
 * Writes the player avatar's localized name into this object's Text each time it is enabled.
 */
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
	public class ProfileAvatarName : MonoBehaviour
	{
		void OnEnable()
		{
			GetComponent<Text>().text = PlayerDataManager.GetPlayerAvatar().GetLocalizedName();
		}
	}
}
