/*
 * Writes the player avatar's current level into this object's Text each time it is enabled.
 */
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
	public class ProfileAvatarLevel : MonoBehaviour
	{
		void OnEnable()
		{
			GetComponent<Text>().text = PlayerDataManager.GetPlayerAvatar().GetCurrentLevel().ToString();
		}
	}
}
