/*
 * Chooses the transition screen's background sprite. Leaving the scene named "Main" shows the
 * battle sprite, and the end of a battle shows the win or fail sprite. Handlers are attached in
 * Awake and detached in OnDestroy, so they also run while the object is inactive.
 */
using PrilaVo.Framework.Systems;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class TransitionScreenBackgroundController : MonoBehaviour
    {
        [SerializeField] private Sprite onBattle;
        [SerializeField] private Sprite win;
        [SerializeField] private Sprite fail;
        private Image image;

        private void Awake()
        {
            PlayerDataManager.OnEndBattle += PlayerDataManagerOnEndBattle;
            AsynchSceneLoader.OnLoadingBegin += OnLoadingBegin;
            image = GetComponent<Image>();
        }

        private void OnDestroy()
        {
            PlayerDataManager.OnEndBattle -= PlayerDataManagerOnEndBattle;
            AsynchSceneLoader.OnLoadingBegin -= OnLoadingBegin;
        }

        private void OnLoadingBegin(int current,int next)
        {
            // Only the scene being left decides the sprite.
            if (SceneManager.GetSceneByBuildIndex(current).name == "Main")
            {
                image.sprite = onBattle;
            }
        }

        private void PlayerDataManagerOnEndBattle(BattleGenerator.BattleResult result)
        {
            // Any result type other than Win shows the fail sprite.
            image.sprite = result.resultType == BattleGenerator.BattleResultType.Win ? win : fail;
        }
    }
}
