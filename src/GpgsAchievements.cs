/*
 * Reports achievement progress to Google Play Games, but only when the player is authenticated and
 * the gpgs_enabled preference is 1, and logs whether each report succeeded.
 */
using System;
using UnityEngine;
using GooglePlayGames;

public class GpgsAchievements
{
    public static void SetAchievementProgress(string id, int stateCount, bool isAchievementDone)
    {
        Debug.Log("[gpgs] SetAchievement start");

        if (string.IsNullOrEmpty(id))
        {
            Debug.LogWarning("[gpgs] Achievement id is null");
            return;
        }
        else if (GpgsHelper.IsAuthenticated && PlayerPrefs.GetInt("gpgs_enabled") == 1)
        {
            // A stateCount of 1 unlocks the achievement outright by reporting 100 percent; any
            // other count goes to the incremental path below.
            if (stateCount == 1)
            {
                Social.ReportProgress(id, 100, delegate(Boolean success)
				{
                    if (success)
                    {
                        Debug.Log("[gpgs] Achievement \"" + id + "\" is reported");
                    }
                    else
                    {
                        Debug.LogError("[gpgs] Achievement \"" + id + "\" is not reported");
                    }
                });
            }
            else
            {
                // Adds stateCount steps when isAchievementDone is set, else one step; e.g.
                // stateCount 5 with the flag adds 5, without it adds 1.
                PlayGamesPlatform.Instance.IncrementAchievement(id,
                    isAchievementDone ? stateCount : 1, delegate(Boolean success)
                {
                    if (success)
                    {
                        Debug.Log("[gpgs] Achievement \"" + id + "\" is incremented");
                    }
                    else
                    {
                        Debug.LogError("[gpgs] Achievement \"" + id + "\" is not incremented");
                    }
                });
            }
        }
        else
        {
            // Also reached when gpgs_enabled is not 1, even if the player is authenticated.
            Debug.Log("[gpgs] SetAchievement: not authenticated");
        }
    }
}
