/*
 * Adds Count experience, 1000 by default, to avatar 0.
 */
using PrilaVo.Framework.Systems;
using UnityEngine;

public class MOAddXp : MonoBehaviour
{
    public int Count { get; set; } = 1000;
    public void Add()
    {
        PlayerDataManager.GetPlayerAvatar(0).AddXp(Count);
    }
}
