/*
 * Signs the player in to Google Play Games with saved games enabled, recording the result in a
 * static flag and in the "gpgs_enabled" PlayerPrefs key (1 signed in, 0 otherwise). SignOut acts
 * only after Authenticate has succeeded.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GpgsHelper
{
    public static bool IsAuthenticated { get; private set; }

    public static void Authenticate(Action callback)
    {
		var config = (new PlayGamesClientConfiguration.Builder())
			.EnableSavedGames()
			.Build();
		PlayGamesPlatform.InitializeInstance(config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;
		
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();

        // The key is reset to 0 before the asynchronous sign-in, so it reads 0 until success is
        // reported.
        PlayerPrefs.SetInt("gpgs_enabled", 0);

        Social.localUser.Authenticate((bool success) => {
                IsAuthenticated = success;
				
				if (success) {
                    PlayerPrefs.SetInt("gpgs_enabled", 1);
                    Debug.Log("[gpgs] Play games platform: signed in. gpgs_enabled = " + PlayerPrefs.GetInt("gpgs_enabled"));
                    // The callback runs only on success and is never invoked on failure.
                    if (callback != null) callback();
				} else {
                    PlayerPrefs.SetInt("gpgs_enabled", 0);
                    Debug.Log("[gpgs] Play games platform: authentication error. gpgs_enabled = " + PlayerPrefs.GetInt("gpgs_enabled"));
                }
        });

    }

    public static void SignOut() {

        // When not authenticated, nothing happens and the key is left unchanged.
        if (IsAuthenticated) {
            PlayGamesPlatform.Instance.SignOut();
            IsAuthenticated = false;
            PlayerPrefs.SetInt("gpgs_enabled", 0);
        }

    }
}
