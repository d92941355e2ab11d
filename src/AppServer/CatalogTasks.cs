/*
 * Two list tasks send requests to fixed endpoint paths, each passing the current locale code
 * through buildBasicRequestData before sendRequest; the leaderboard request also passes the
 * platform.
 */
using System.Collections.Generic;

using Commons;

namespace AppServer
{
	public sealed class ReftypeListTask : AbstractGetListTask<RefData>
	{
		public ReftypeListTask () : base ("/reftype/list", "reftypes")
		{
		}

		protected override void performTask ()
		{
			var data = new Dictionary<string, object> ();
			data.Add ("locale", GJL.GetLocaleCode());
			sendRequest (buildBasicRequestData(data));
		}
	}


	public sealed class LeaderboardListTask : AbstractGetListTask<LeaderBoardInfo>
	{
		public LeaderboardListTask () : base ("/leaderboard/list", "leaderboards")
		{
		}

		protected override void performTask ()
		{
			var data = new Dictionary<string, object> ();
			// The platform goes out as its ToString text.
			data.Add("platform", RefFactory.Platform.ToString());
			data.Add ("locale", GJL.GetLocaleCode());
			sendRequest (buildBasicRequestData(data));
		}
	}
}
