/*
 * Checks for and links a Facebook login on the current PlayFab account. GetFacebookStatus reports
 * true only when the account info carries a Facebook id. LinkFacebook makes sure the Facebook SDK
 * is initialised, requests read permissions and passes the resulting access token to PlayFab's
 * link call.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Data.Profiles.Game;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using Facebook.Unity;

public class PlayerDataSocialExtension
{
    public static void GetFacebookStatus(Action<bool> OnResult)
    {
        PlayFabClientAPI.GetAccountInfo( new GetAccountInfoRequest { },(result) =>
            {
                // A failed request also reports false, so false means either not linked or
                // unknown.
                if(result.AccountInfo.FacebookInfo == null || result.AccountInfo.FacebookInfo.FacebookId == null) { OnResult(false);}
                else { OnResult(true);}
            },(result) => { OnResult(false); });
    }
    public static void LinkFacebook(Action OnLinked, Action OnFailed)
    {
        if(FB.IsInitialized) { LoginLinkFacebook(OnLinked,OnFailed);}
        else{FB.Init(()=> {if(FB.IsInitialized) { LoginLinkFacebook(OnLinked,OnFailed);} }, null);}
    }
    
    private static void LoginLinkFacebook(Action OnLinked, Action OnFailed)
    {
        FB.ActivateApp();
        var perms = new List<string>() {"public_profile", "email", "user_friends"};
        FB.LogInWithReadPermissions(perms, (result) =>{
            // A missing access token, such as after a cancelled login, is reported through
            // OnFailed.
            if (result.AccessToken != null)
            {
                Debug.Log("Facebook AccessToken - received");
                PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest
                {
                    AccessToken = result.AccessToken.TokenString,
                    ForceLink = false
                }, (linkResult) => 
                {
                    OnLinked?.Invoke();
                }, (linkError) => 
                {
                    OnFailed?.Invoke();
                }, null, null);
            }
            else {OnFailed?.Invoke();}
        });
    }
}
