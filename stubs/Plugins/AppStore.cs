// Stands in for the app store's billing service. Products are known by the last part of their id
// ("token1"). A purchase always answers unpaid; only a test's own call to AnswerPaidForTests makes
// it answer paid.
using System;
using System.Collections.Generic;

public static class AppStore
{
	public static bool available;
	public static Dictionary<string, string> prices = new Dictionary<string, string>();
	static bool paidForTests;

	public static string Price(string productId)
	{
		string price;
		return prices.TryGetValue(productId.Substring(productId.LastIndexOf('.') + 1), out price) ? price : string.Empty;
	}

	public static void Purchase(string productId, Action<bool> done)
	{
		Console.WriteLine("store: purchase " + productId + (paidForTests ? " paid" : " not paid"));
		done(paidForTests);
	}

	public static void AnswerPaidForTests(bool paid)
	{
		paidForTests = paid;
	}
}
