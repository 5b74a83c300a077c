/*
 * Fills one character card with a leaderboard entry's name and stat value and a live render of a
 * unit. Init clears the card. It then spawns the placement prefab and a unit dummy at the prefab's
 * pose, and routes the prefab's child camera texture into the RawImage. Everything spawned is kept
 * in renderingElements so Clear can destroy it. The image then fades in through a delegate that
 * Update runs each frame.
 */
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using PeldaTia.Framework.Data.Profiles.Units;
using System.Collections.Generic;
using UnityEngine.Events;
using PrilaVo.Framework.Systems;

public class PvPCharacterSlot : MonoBehaviour {
  [SerializeField] private Text _nameText = null;
  [SerializeField] private Text _raitingText = null;
  [SerializeField] private RawImage _renderImage = null;
  [SerializeField] private GameObject _prefubVisualisatorPlace = null;

  /// <summary>
  /// The action Update runs each frame; null means nothing runs. Clear and the end of the fade both
  /// set it to null.
  /// </summary>
  private System.Action _updater;
  private float _lerpAlpha = 0;
  private List<GameObject> renderingElements = new List<GameObject>();

  public void Init(PlayerLeaderboardEntry player, UnitProfileBase unitProfile) {
    Clear();
    _nameText.text = player.DisplayName;
    _raitingText.text = player.StatValue.ToString();
    StartRendering(unitProfile);
  }

  public void Clear() {
    _nameText.text = "";
    _raitingText.text = "";
    // Keeps the image fully transparent until a new render starts fading in.
    _renderImage.color = new Color(1, 1, 1, 0);
    foreach (var item in renderingElements) {
      // Skips entries already destroyed elsewhere, which compare equal to null in Unity.
      if (item == null) {
        continue;
      }
      Destroy(item);
    }
    _updater = null;
    renderingElements.Clear();
  }

  private void StartRendering(UnitProfileBase unitProfile) {
    if (_prefubVisualisatorPlace == null) {
      return;
    }
    var getterObj = Instantiate(_prefubVisualisatorPlace);
    renderingElements.Add(getterObj);

    var rpgObj = AdapterRPGtoTPC.RPGObjectByDataBaseGenerator.Generate(unitProfile);
    rpgObj.Position = getterObj.transform.position;
    rpgObj.Orientation = getterObj.transform.rotation;

    var playerDummy = AdapterRPGtoTPC.SpawnerRPGObjects.Spawn(rpgObj).ObjTransform.root.gameObject;

    // Removes the controller and adapter components from the spawned unit before it is moved to
    // the placement pose.
    Destroy(playerDummy.GetComponentInChildren<TPC_Controller.UserController>());
    Destroy(playerDummy.GetComponentInChildren<AdapterRPGtoTPC.UserCharacterAdapter>());

    playerDummy.transform.position = getterObj.transform.position;
    playerDummy.transform.rotation = getterObj.transform.rotation;
    renderingElements.Add(playerDummy);
    _renderImage.texture = getterObj.GetComponentInChildren<Camera>().targetTexture;

    _lerpAlpha = 0;
    _updater = FadeTo1Alpha;
  }

  private void Update() {
    _updater?.Invoke();
  }

  private void FadeTo1Alpha() {
    // Alpha grows by unscaled frame time, so the fade lasts about one second whatever the time
    // scale is. The check runs before the colour is set, so the last call still writes an alpha
    // just above 1.
    if (_lerpAlpha > 1) {
      _updater = null;
    }
    _renderImage.color = new Color(1, 1, 1, _lerpAlpha);
    _lerpAlpha += Time.unscaledDeltaTime;
  }
}
