/*
 * Tests SavedPurchase, the queue of purchases stored in PlayerPrefs under "saved_purchases", and
 * StreamingJsonDecoder. The requests list on MainGame.billing shows which items the queue passed
 * to billing. Each test starts from empty prefs and a new Billing.
 */
using System.Collections;
using System.Collections.Generic;
using Commons;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before each one and keeps one test's
	/// saved queue from being loaded by the next.
	/// </summary>
	public PurchaseTests()
	{
		PlayerPrefs.DeleteAll();
		MainGame.billing = new Billing();
	}

	static string[] Orders(SavedPurchase p)
	{
		return p.items.ConvertAll(i => i.order_id).ToArray();
	}

	/// <summary>
	/// Produces the text code of one item from order id, body, pid and signature, so Load input can
	/// be built without spelling out the format.
	/// </summary>
	static string Code(params string[] fields)
	{
		SavedPurchaseItem item = new SavedPurchaseItem { order_id = fields[0], body = fields[1], pid = fields[2], sig = fields[3] };
		return item.ToGJCode();
	}

	[Fact]
	public void PurchaseSavedInOneRunIsHandedToBillingByTheNextStart()
	{
		SavedPurchase first = new SavedPurchase();
		// The body holds quotes and a pipe, to show that saving and loading keep them intact.
		first.Add("o1", "{\"a\":\"|\"}", "s1", "gems", null);
		first.Add("o2", "b2", "s2", "gold", null);

		// Starting MainGame and running one frame loads the queue that Add saved. Only o1, the
		// head, goes to billing, as order id, pid, body, signature.
		new GameObject("MainGame").AddComponent<MainGame>();
		FrameLoop.Frame(0.02f);
		FrameLoop.Quit();

		Assert.Equal(new[] { "o1", "o2" }, Orders(MainGame.saved_purchases));
		Assert.Equal("{\"a\":\"|\"}", MainGame.saved_purchases.items[0].body);
		Assert.Equal(new[] { "o1", "gems", "{\"a\":\"|\"}", "s1" }, Assert.Single(MainGame.billing.requests));
	}

	[Fact]
	public void LoadReadsTheTildeCodeAndJsonAndKeepsItemsOnOtherText()
	{
		SavedPurchase p = new SavedPurchase();
		// A leading, a doubled and a separating tilde surround three items. Expected: empty pieces
		// are skipped, the body "x~" survives, the repeated order "a" is dropped, and re-encoding
		// joins the two items with one tilde.
		PlayerPrefs.SetString("saved_purchases", "~" + Code("a", "x~", "p", "s") + "~~" + Code("a", "y", "p", "s") + "~" + Code("b", "", "q", ""));
		p.Load();
		Assert.Equal(new[] { "a", "b" }, Orders(p));
		Assert.Equal("x~", p.items[0].body);
		Assert.Equal(p.ToGJCode(), Code("a", "x~", "p", "s") + "~" + Code("b", "", "q", ""));

		PlayerPrefs.SetString("saved_purchases", "[{\"order_id\":\"c\",\"pid\":\"r\",\"body\":\"b\",\"sig\":\"s\"}]");
		p.Load();
		Assert.Equal("r", Assert.Single(p.items).pid);

		// Text that is neither form leaves the items from the previous load in place.
		PlayerPrefs.SetString("saved_purchases", "not json");
		p.Load();
		Assert.Equal(new[] { "c" }, Orders(p));
	}

	[Fact]
	public void RepeatedOrderKeepsTheFirstAndOnlyGainsAMissingPreSavedRecord()
	{
		SavedPurchase p = new SavedPurchase();
		p.Add("o", "first", "s", "gems", null);
		SavedPrePurchase pre = new SavedPrePurchase();
		// The repeated order keeps its first body. It takes this pre-saved record only because it
		// had none, so the third call's record is ignored.
		p.Add("o", "second", "s", "gems", pre);
		p.Add("o", "third", "s", "gems", new SavedPrePurchase());
		SavedPurchaseItem item = Assert.Single(p.items);
		Assert.Equal("first", item.body);
		Assert.Same(pre, item.PreSaved);
	}

	[Fact]
	public void ProcessQueueDropsUnverifiableHeadsAndLeavesTheGoodOneQueued()
	{
		SavedPurchase p = new SavedPurchase();
		// Heads with an empty order id or an empty pid are dropped. o3 is sent to billing and
		// stays queued, with o4 behind it.
		p.Add("", "b", "s", "gems", null);
		p.Add("o2", "b", "s", "", null);
		p.Add("o3", "b", "s", "gold", null);
		p.Add("o4", "b", "s", "gems", null);
		p.ProcessQueue();
		Assert.Equal(new[] { "o3", "o4" }, Orders(p));
		Assert.Equal("o3", Assert.Single(MainGame.billing.requests)[0]);
	}

	[Fact]
	public void RemoveSavesTheQueue()
	{
		SavedPurchase p = new SavedPurchase();
		p.Add("o1", "b", "s", "gems", null);
		p.Add("o2", "b", "s", "gems", null);
		// Remove returns the removed item, or null for an unknown id, and saves the queue, so a
		// fresh SavedPurchase sees only o2.
		Assert.Equal("o1", p.Remove("o1").order_id);
		Assert.Null(p.Remove("zz"));
		SavedPurchase loaded = new SavedPurchase();
		loaded.Load();
		Assert.Equal(new[] { "o2" }, Orders(loaded));
	}

	[Fact]
	public void DecoderReadsNestedValuesEscapesAndNumbers()
	{
		object value = new StreamingJsonDecoder().Decode(" {\"a\": [1, -2.5e1, true, false, null, {}], \"s\": \"q\\\"\\\\\\/\\n\\u00e9\\u20AC\"} ");
		Dictionary<string, object> d = Assert.IsType<Dictionary<string, object>>(value);
		Assert.Equal(new ArrayList { 1L, -25.0, true, false, null, new Dictionary<string, object>() }, (ArrayList)d["a"]);
		Assert.Equal("q\"\\/\n\u00e9\u20ac", d["s"]);

		Dictionary<string, object> sent = new Dictionary<string, object> { { "k", new List<object> { "x\ty", 3, 0.5 } } };
		// Round trip: the int 3 comes back as long, and the tab survives escaping.
		Dictionary<string, object> back = (Dictionary<string, object>)new StreamingJsonDecoder().Decode(new StreamingJsonEncoder().Encode(sent));
		Assert.Equal(new ArrayList { "x\ty", 3L, 0.5 }, (ArrayList)back["k"]);
	}

	[Fact]
	public void DecoderGivesNullForTextThatIsNotJson()
	{
		StreamingJsonDecoder decoder = new StreamingJsonDecoder();
		// Each string breaks JSON differently: empty, bare word, trailing comma, missing colon,
		// unclosed object or string, short or unknown escape, trailing value, bad number, cut-off
		// literal. Each must give null.
		foreach (string bad in new[] { "", "x", "[1,]", "{\"a\" 1}", "{\"a\":1", "\"ab", "\"\\u12\"", "\"\\q\"", "[1] 2", "1.2.3", "tru" })
		{
			Assert.Null(decoder.Decode(bad));
		}
	}
}
