using PrilaVo.Framework.Data.Adapters;
using PrilaVo.Framework.Systems;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class CloudSaverStatusMessage : MonoBehaviour
    {
	    [SerializeField] private RectTransform errorNotify;
	    [SerializeField] private Button newVersionButton;
	    [SerializeField] private string newVersionUrlAndroid;
	    [SerializeField] private string newVersionUrlIOS;
	    [SerializeField] private string newVersionLocKey;
	    [SerializeField] private Text statusText;
	    [SerializeField] private GameObject privacyPolicy;
	    [SerializeField] private RectTransform errorResources;
	    [SerializeField] private Button newVersionButtonForRecourcesLoad;

	    private void Awake()
        {
	        #if UNITY_ANDROID 
	        newVersionButton.onClick.AddListener(()=>Application.OpenURL(newVersionUrlAndroid));
	        newVersionButtonForRecourcesLoad.onClick.AddListener(()=>Application.OpenURL(newVersionUrlAndroid));
	        #endif
	        #if UNITY_IOS
	        newVersionButton.onClick.AddListener(()=>Application.OpenURL(newVersionUrlIOS));
	        newVersionButtonForRecourcesLoad.onClick.AddListener(()=>Application.OpenURL(newVersionUrlIOS));
			#endif
        }
	    private void Start()
	    {
		    
	    }

	    private void Update()
	    {
		    if (!ApplicationDataIntegrity.IsSuccessData())
		    {
			    errorResources.gameObject.SetActive(true);
			    return;
		    }
		   
		    newVersionButton.gameObject.SetActive(false);
		    privacyPolicy.SetActive(false);
		    if (PlayFabLogin.IsFinishedLoad)
		    {
			    if (!PlayFabLogin.Error)
			    {
				    if (PlayerDataCloudSaverAdapter.VersionCheckResult != VersionCheckResult.Complete)
				    {
					    switch (PlayerDataCloudSaverAdapter.VersionCheckResult)
					    {
						    case VersionCheckResult.Undefined:
							    errorNotify.gameObject.SetActive(false);
							    break;
						    case VersionCheckResult.NewVersion:

							    errorNotify.gameObject.SetActive(true);
							    errorNotify.GetComponentInChildren<Text>().text = LocalizationUtility.GetText(newVersionLocKey);
								newVersionButton.gameObject.SetActive(true);
							    break;
						    default:
							   
							    break;
					    }
					    return;
				    }

				    errorNotify.gameObject.SetActive(false);
				    if (!PrivacyPolicyScreen.Accepted)
				    {
					    
					    privacyPolicy.SetActive(true);
				    }
					return;
				}
				else
				{
					errorNotify.gameObject.SetActive(true);
					return;
				}
			    
			    
		    }
		    errorNotify.gameObject.SetActive(false);
		   
	    }
    }
}
