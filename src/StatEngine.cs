/*
 * Collects gameplay and spending events into a queue on one shared instance and posts them to a
 * stats endpoint. Static entry points add StatEvent records to the instance created last, which is
 * reached through me, and many of them return early when no instance exists. FlushStats sends the
 * queue, preceded by player_info when set, and then empties it. Session start and close calls pair
 * up through session_opened and session_start_time to report session length. Other helpers parse
 * totals from a response body and build signed JSON requests for the server chosen at
 * construction.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using UnityEngine;
public class StatEngine
{
	public static int temp_price = 0;

	/// <summary>
	/// NextRandomInt yields a value from 0 to int.MaxValue - 1, drawn once when the class is first
	/// used.
	/// </summary>
	public static int salt = NextRandomInt();
	public static int uuid = NextRandomInt();

	public const int T_FASTEN_BUILDING = 1;
	public const int T_FASTEN_ORDER = 2;
	public const int T_BUY_RESOURSES = 3;
	public const int T_FASTEN_UPGRADING = 4;
	public const int T_SKIP_QUEST_OBJ = 5;
	public const int T_BUY_SHOP = 6;

	private System.Collections.Generic.List<StatEvent> events = new System.Collections.Generic.List<StatEvent>();
	private const string userProfileUrl = "/profile/get";

	public static StatEngine me = null;

	public const string URL = "http://collect.stats.example";

	private const string FLURRY_APP_ID = "YOUR_FLURRY_APP_ID";
	
	static private GlobalConfig cfg;
	static private string SERVER_URL;
	static private string SERVER_OFFERS_IMG_URL;
	private StatEvent player_info = null;
	private int session_start_time = 0;
	private WWW www;
	private bool session_opened = false;

	/// <summary>
	/// Registers itself as the shared instance, so static calls reach the newest StatEngine. If the
	/// config asset fails to load, the server URLs stay unset.
	/// </summary>
	public StatEngine()
	{
		me = this;

		Debug.Log("StatEngine: Loading config...");
		cfg = Resources.Load<GlobalConfig>("config");

		if (cfg == null)
			Debug.LogError("StatEngine: Config load failed!");
		else
		{
			InitServerURLs(cfg.test_server);
		}
	}

	private static int NextRandomInt()
	{
		byte[] bytes = new byte[4];
		using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			rng.GetBytes(bytes);
		// Masking with int.MaxValue clears the sign bit, which gives 0..int.MaxValue. The modulo
		// then folds int.MaxValue itself to 0.
		return (BitConverter.ToInt32(bytes, 0) & int.MaxValue) % int.MaxValue;
	}

	/// <summary>
	/// SERVER_URL and SERVER_OFFERS_IMG_URL are always set together: test hosts for true,
	/// production hosts for false.
	/// </summary>
	private static void InitServerURLs(bool is_test_serv)
	{
		if (is_test_serv)
		{
			SERVER_URL = "http://app-dev.game-server.example";
			SERVER_OFFERS_IMG_URL = "http://webmin-test.game-server.example/images/";
		}
		else
		{
			SERVER_URL = "http://mobile.game-server.example";
			SERVER_OFFERS_IMG_URL = "http://admin.game-server.example/images/";
		}
	}

	public static void FlushStats()
	{
		if (me == null)
			return;

		me.DoFlushStats();
	}

	public static void OnCriSpend(int spend_type, int amount)
	{
		// Queues the event without flushing, then resets temp_price.
		OnGameAttribute("cri_spend", spend_type + "", amount);
		temp_price = 0;
	}

	public static void OnCriSpend(int spend_type, GameRes amount)
	{
		// A zero crystal amount produces no event.
		if (amount.cri != 0)
			OnCriSpend(spend_type, amount.cri);
	}

	private void DoFlushStats()
	{
		// Nothing is sent while an earlier request is pending, when there is no player id, or when
		// the queue is empty. In those cases events keep accumulating.
		if (www != null && !www.isDone)
			return;

		if (MainGame.player == null || MainGame.player.unique_id == null)
			return;

		if (events.Count == 0)
			return;

		System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
		if (player_info != null)
			list.Add(player_info.ToObject());
		for (int index = 0; index < events.Count; index++)
			list.Add(events[index].ToObject());
		// The queue is cleared before sending, so events from a request that fails are not queued
		// again.
		events.Clear();
		foreach (object data in list)
		{
            // Each item goes in its own one-element array and its own POST. With player_info set
            // and three events, four requests are sent.
            ArrayList dataList = new ArrayList();
            dataList.Add(data);
			HTTP.Request r = new HTTP.Request("post", URL + "/batch", dataList);
			r.Send(onResult);
		}
		list = null;
	}
	void onResult(HTTP.Request req)
	{
		HTTP.Response res = req.response;
		// Both outcomes are only logged. Success means status 200 and a body of exactly "OK".
		if (res != null && res.status == 200 && !string.IsNullOrEmpty(res.Text) && res.Text.Equals("OK"))
			Debug.LogWarning("[StatEngine]: url:" + URL + "/batchResponds with " + (res == null ? "null" : res.status.ToString()));
		else
			Debug.LogWarning("[StatEngineFault]: url:" + URL + "/batchResponds with " + (res == null ? "null" : res.status.ToString()));
	}

	public static void OnShopOpened()
	{
	}

	public static void OnShopClosed()
	{
	}

	public static void OnRefWindowOpened()
	{
	}

	public static void OnRefWindowClosed()
	{
	}

	public static void OnPlayerCreated()
	{
		if (me == null)
			return;

		me.events.Add(new StatEvent(4, 0, 0, false));

		FlushStats();
	}

	public static void OnStartLoading()
	{
		if (me == null)
			return;

		// HasKey is read before SetInt writes the key, so the first run on a device reports false
		// and every later run reports true.
		StatEvent e = new StatEvent(9, PlayerPrefs.HasKey("firstStart"));
		PlayerPrefs.SetInt("firstStart", 1);
		me.events.Add(e);
		FlushStats();
	}

	public static void OnStopLoading(long totalLoad)
	{
		if (me == null)
			return;

		StatEvent e = new StatEvent(10, totalLoad);
		me.events.Add(e);
		FlushStats();
	}

	public void SetPlayerInfo(Player player)
	{
	}

    public static void SendPaymentFlag()
    {
        OnGameAttribute("PaymentFlags", "last_payment", PaymentFlag.GetCurentFlag());
    }

	public static void CriSpendSendStat(StatCriSpend stat)
	{
		if (stat == null)
			return;

		// With a classificator, the whole payment is one entry. Without one, the cost is split per
		// bought resource description.
		if (stat.classificator != string.Empty)
		{
			if (stat.pay_res.cri != 0)
				CriSpend(stat.classificator, stat.pay_res.cri, stat.value, stat.ga_type);
		}
		else
		{
			if (stat.pay_res.cri != 0 && stat.buy_res != null)
			{
				System.Collections.Generic.List<GameResDescription> descr = stat.buy_res.GetResourcesDescription();
				foreach (GameResDescription gameResDescription in descr)
				{
					// Descriptions of type 2 and descriptions with a zero buy price are skipped.
					if (gameResDescription.type == 2)
						continue;

					int cost = (int)gameResDescription.buy_need_price;

					if (cost == 0)
						continue;

					CriSpend(gameResDescription.GetStatClassificator(), cost, (int)gameResDescription.need_amount, stat.ga_type);
				}
			}
		}
	}

	private static void CriSpend(string classificator, int cri, int value, string ga_type)
	{
		OnGameAttribute("Payments", classificator, cri);
		OnGameAttribute("Buy", classificator, value);
		FlushStats();

		if (classificator == string.Empty)
			return;

		// The classificator is split on underscores. "build_house" logs "build" and "house", and
		// "gold" logs "gold" and "none". Any parts after the second are dropped.
		string[] cl = classificator.Split(new char[] { '_' });
		if (cl.Length > 1)
			GJStats.LogCriSpend(cri, cl[0], cl[1]);
		else
			GJStats.LogCriSpend(cri, classificator, "none");
	}

	/// <summary>
	/// Only queues the event. It reaches the server on the next flush unless do_flush is true.
	/// </summary>
	public static void OnGameAttribute(string attr, string classificator, int value, bool do_flush = false)
	{
		if (me == null)
		{
			Debug.LogError("me is NULL!");
			return;
		}

		me.events.Add(new StatEvent(0, value, 0, attr, classificator));

		if (do_flush)
			FlushStats();
	}

	public static void OnSessionClosed()
	{
		_OnSessionClosed();
	}

	public static void OnSessionStarted()
	{
		// The session start is queued even with no player, but the payment flag is sent only once
		// a player exists.
		_OnSessionStarted(0, string.Empty, string.Empty);
		if (MainGame.player == null)
		{
			Debug.LogError("player is null at session start");
			return;
		}
        SendPaymentFlag();
	}

	public static void OnSessionPaused()
	{
		if (MainGame.player != null)
			_OnSessionClosed();
	}

	public static void OnSessionUnpaused()
	{
		if (MainGame.player != null)
			_OnSessionStarted(0, string.Empty, string.Empty);
	}

	/// <summary>
	/// Does nothing unless a session is open, so repeated closes add a single event.
	/// </summary>
	private static void _OnSessionClosed()
	{
		if (me == null || me.session_opened == false)
			return;

		int session_time = GJCommon.current_timestamp - me.session_start_time;
		if (session_time < 0)
			session_time = 0;
		// Session time is kept in seconds and sent in milliseconds: a session opened at 100 and
		// closed at 160 gives 60000. A clock that runs backwards yields 0.
		me.events.Add(new StatEvent(6, session_time * 1000, 0, 0));
		me.session_opened = false;
	}

	public static void _OnSessionStarted(int addr, string ref_type, string ref_id)
	{
		// session_opened turns repeated starts into no-ops until a close, so pause and unpause
		// calls alternate the two events.
		if (me == null || me.session_opened == true)
			return;

		me.events.Add(new StatEvent(7, addr, 0, ref_type, ref_id));
		me.session_start_time = GJCommon.current_timestamp;
		me.session_opened = true;
	}

	public static void OnQuestStatus(int quest_id, bool finished)
	{
		if (me == null)
			return;

		me.events.Add(new StatEvent(5, 0, 0, 0, 0, 0, 0L, 0L, finished, false, quest_id + "", string.Empty));
		FlushStats();
	}

	public static void OnLevelStatus(bool tutorial)
	{
		if (me == null)
			return;

		Debug.Log("## OnLevelStatus");
		// Only requests the profile; the tutorial argument is not read.
		MainGame.RefFactory.GetProfile();
	}

	public static void AddLevelEvent(int sessions, int paymentsMade, int paidTotal)
	{
		// Queues the player's current level together with the given session and payment totals,
		// then flushes.
		StatEvent e = new StatEvent(1, MainGame.player.level, 0, sessions, paymentsMade, paidTotal);
		me.events.Add(e);

		Debug.Log("## AddLevelEvent");
		FlushStats();
	}

    public static Totals ParseTotals(string s)
    {
        Totals t = new Totals();

        // Each key is matched at its first occurrence in s, with spaces allowed around the colon.
        // For example, "\"paidTotal\" : 250" sets paidTotal to 250. A key that is not found keeps
        // its default in Totals.
        Regex reg = new Regex("\"sessionsCount\" *: *([0-9]*)");
        Match m = reg.Match(s);
        if (m.Success)
        {
            t.sessions = int.Parse(m.Groups[1].Captures[0].ToString());
        }

        reg = new Regex("\"paymentsMade\" *: *([0-9]*)");
        m = reg.Match(s);
        if (m.Success)
        {
            t.paymentsMade = int.Parse(m.Groups[1].Captures[0].ToString());
        }

        reg = new Regex("\"paidTotal\" *: *([0-9]*)");
        m = reg.Match(s);
        if (m.Success)
        {
            t.paidTotal = int.Parse(m.Groups[1].Captures[0].ToString());
        }

        return t;
    }

	static WWW ConstructRequestWWW(string url, string payload)
	{
		int time = (int)(GJCommon.GetTicksInSeconds() * 1000);
		string signature = GenerateSignature(time);
		// Builds the JSON by concatenation. Time is in milliseconds, and the signature fragment
		// goes right after userId. The payload is placed inside braces, so it must be key-value
		// pairs without outer braces.
		string query = "{\"appId\": \"fk\", \"userId\": \"" + MainGame.player.unique_id + "\"" + signature + ", \"time\": " + time + ", \"payload\": {" + payload + "}, \"appVersion\": \"" + MainGame.VersionToString(AssetsVer.BUILD_VERSION) + "\" }";

		WWWForm form = new WWWForm();
		System.Collections.Generic.Dictionary<string,string> headers = form.headers;
		headers["Content-Type"] = "application/json";
		Debug.Log("##" + query);
		return new WWW(SERVER_URL + url, GJCommon.StringToByteArray(query), headers); 
	}

	public static string GenerateSignature(int time)
	{
		Debug.Log("## Token: " + (string.IsNullOrEmpty(RefFactory.token) ? "empty" : "set"));

		// The MD5 input is the unique id, then the time, then the token.
		string unique = MainGame.player.unique_id + time + RefFactory.token;
		string sig = GJCommons.MD5Sum(unique);

		// When the token equals the empty string, the request carries no signature field.
		// Otherwise the result starts with a comma so it can sit inside the JSON object.
		return (RefFactory.token == string.Empty) ? string.Empty : ", \"signature\": \"" + sig + "\"";
	}

	public static void OnPaymentDone(string prod_id)
	{
        SendPaymentFlag();
	}
}
