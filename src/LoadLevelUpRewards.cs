/*
 * Rebuilds a list of level-up reward entries under this object. Load zeroes the gained-level
 * counter, destroys the existing RewardElement children and then instantiates one prefab per
 * reward from PlayerDataManager. OnDestroy detaches Load from the start event of the parent
 * UIScreen found in Start.
 */
using RALTEVIK.UI;
using PrilaVo.Framework.Systems;
using PeldaTia.Features.UI;
using UnityEngine;
using UnityEngine.Serialization;

public class LoadLevelUpRewards : MonoBehaviour
{
    private UIScreen _screen;
	[SerializeField] RewardElement _prefubRewardElement; 
	// Start is called before the first frame update
    void Start()
    {
        _screen = GetComponentInParent<UIScreen>();
    }

    public void Load()
    {
	    PlayerDataManager.GainedLevels = 0;
	    var tmp = GetComponentsInChildren<RewardElement>();
	    foreach (var re in tmp)
	    {
		    Destroy(re.gameObject);
	    }
	    var rewards = PlayerDataManager.GetLastLevelUpReward();
	    // A null reward list leaves the container empty after the cleanup above.
	    if (rewards != null)
	    {
		    foreach (var r in rewards)
		    {
			    Instantiate(_prefubRewardElement, transform).GetComponent<RewardElement>().Init(r);
		    }    
	    }
	    
    }

    private void OnDestroy()
    {
	    if (_screen != null)
	    {
		    _screen.OnScreenStarts.RemoveListener(Load);
	    }
    }
}
