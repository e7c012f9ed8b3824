using UnityEngine;

/// <summary>
/// Hands the scene's promotion text and link to the menus through static fields.
/// </summary>
public class PromoControl : MonoBehaviour 
{
	public string promoOffer;
	public string promoURL;
	
	public static string offer = string.Empty;
	public static string offerURL = string.Empty;
	
	void Awake()
	{
		offer = promoOffer;
		offerURL = promoURL;
	}
}
