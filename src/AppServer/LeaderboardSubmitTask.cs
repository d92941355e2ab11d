/*
 * Submits one leaderboard score to the app server: the constructor builds a checksummed score
 * entry, performTask posts it with the platform name, and processResult completes or faults on the
 * reply code.
 */
using System.Collections.Generic;
using System.Text;
using Commons;
using UnityEngine;

namespace AppServer
{
    public sealed class LeaderboardSubmitTask : AbstractClientTask
    {
        /// <summary>
        /// Score entries sent under "scores"; the constructor adds exactly one.
        /// </summary>
        readonly List<Dictionary<string, object>> values = new List<Dictionary<string, object>>();

        public LeaderboardSubmitTask(string username, int leaderboardId, int oldValue, int newValue)
            : base("/leaderboard/submit", false)
        {
            RequestTimeoutMs = 2500;

            // The checksum covers oldValue and newValue, though only newValue is sent; "check" is
            // null when player or token data is missing.
            values.Add(new Dictionary<string, object> {
                {"name", username},
                {"key", leaderboardId},
                {"value", newValue},
                {"check", generateChecksum(oldValue, newValue) }
            });
        }

        protected override void performTask()
        {
            var packet = new Dictionary<string, object>();
            packet.Add("platform", RefFactory.Platform.ToString());
            packet.Add("scores", values);
            sendRequest(buildBasicRequestData(packet), null, "post", null);
        }

        protected override void processResult(string result)
        {
            var obj = new StreamingJsonDecoder().Decode(result) as Dictionary<string, object>;
            var appSrvResponse = parseAppServerResponse(obj);
            // Any code other than OK becomes a fault; the flag passed is false only for
            // SESSION_NOT_FOUND.
            if(appSrvResponse.code == ResultCode.OK)
                complete();
            else
                processFault("SubmitLeaderboardTask call failed with code: " + appSrvResponse.code + "[" + appSrvResponse.msg + "]", appSrvResponse.code != ResultCode.SESSION_NOT_FOUND);
        }

        string generateChecksum(int oldValue, int newValue)
        {
            if (MainGame.player == null || 
                string.IsNullOrEmpty(MainGame.player.unique_id) ||
                string.IsNullOrEmpty(networking.AuthToken))
                return null;

            // The order is unique_id, time, AuthToken, oldValue, newValue, and its MD5 is the
            // checksum, so reordering changes every checksum.
            var buff = new StringBuilder();
            buff.Append(MainGame.player.unique_id);
            buff.Append(time);
            buff.Append(networking.AuthToken);
            buff.Append(oldValue);
            buff.Append(newValue);
            return GJCommons.MD5Sum(buff.ToString());
        }

    }
}
