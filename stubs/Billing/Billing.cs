// Stand-in for the store's billing service behind MainGame.billing. Verify answers unpaid: it
// confirms no purchase, so the order stays in the game's queue. It keeps what it was asked.
using System.Collections.Generic;
using UnityEngine;

public class Billing
{
	// Each request: order id, product id, body, signature.
	public readonly List<string[]> requests = new List<string[]>();

	public void Verify(string order_id, string pid, string body, string sig)
	{
		requests.Add(new string[] { order_id, pid, body, sig });
		Debug.Log("Billing: order " + order_id + " (" + pid + ") is not paid");
	}
}
