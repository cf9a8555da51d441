// Stand-in for the game's promo-code and coupon-counter web server, answered in process through EngineHost.WebServer.
using System.Collections.Generic;
using UnityEngine;

public static class PromoServer
{
	static int counter;

	public static void Install()
	{
		counter = 0;
		EngineHost.WebServer = Answer;
	}

	static string Answer(string url, Dictionary<string, string> form)
	{
		if (url.EndsWith("insertuser.php?setCounter")) { counter++; return "{\"result\":\"ok\"}"; }
		if (url.EndsWith("insertuser.php?getCounter")) return "{\"couponCounter\":" + counter + "}";
		string fn;
		if (url.Contains("promocode/dbMethods.php") && form != null && form.TryGetValue("functionName", out fn) && fn == "getPromocode")
			return "{\"promoCode\":\"{\\\"PromoDetail\\\":[{\\\"valid\\\":0,\\\"discount\\\":0}]}\"}";
		return null;
	}
}
