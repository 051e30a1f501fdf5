/*
 * Looks up localized strings for the language stored in PlayerPrefs, defaulting to Korean. Get
 * reads I18NCSVParser.LanguageBag directly, so the parser must have loaded first, and an unknown
 * id yields an empty string. GetPrice prefers the store's localized price for a product and falls
 * back to the text for id.
 */
using System;
using UnityEngine;


public enum I18NLanguage
{
    None,
	Korean,
    English,
    German,
    Russian,
    Turkish,
    Portuguese,
    Spanish,
    Chinese_Simplified,
    Chinese_Traditional,
}

public class I18NTexts
{
    public static string Get(string id)
    {
        string _text = string.Empty;
        bool retry = true;
        while (retry)
        {
            retry = false;
            // Read on each pass, so the retry sees the Korean value the default case writes.
            I18NLanguage language = (I18NLanguage)PlayerPrefs.GetInt("Language", (int)I18NLanguage.Korean);

		    if(string.IsNullOrEmpty(id))
		        throw new Exception("[I18NLabel] id가 없음");

            // Stored 0 throws here, while values outside 0 to 9 reach the default case and are
            // reset to Korean.
            if(language == I18NLanguage.None)
		        throw new Exception("[I18NLabel] 언어설정이 안되어있음");
		
            _text = string.Empty;
		    // A missing id skips the switch, and the empty string is returned without any retry.
		    if (I18NCSVParser.LanguageBag.ContainsKey(id))
		    switch (language)
		    {
		        case I18NLanguage.English:
		        _text = I18NCSVParser.LanguageBag[id].english;
                break;
                case I18NLanguage.Korean:
		        _text = I18NCSVParser.LanguageBag[id].korean;
                break;
                case I18NLanguage.German:
		        _text = I18NCSVParser.LanguageBag[id].german;
                break;
                case I18NLanguage.Portuguese:
		        _text = I18NCSVParser.LanguageBag[id].portuguese;
                break;
                case I18NLanguage.Spanish:
		        _text = I18NCSVParser.LanguageBag[id].spanish;
                break;
                case I18NLanguage.Russian:
		        _text = I18NCSVParser.LanguageBag[id].russian;
                break;
                case I18NLanguage.Turkish:
		        _text = I18NCSVParser.LanguageBag[id].turkish;
                break;
                case I18NLanguage.Chinese_Simplified:
		        _text = I18NCSVParser.LanguageBag[id].chinese_simplified;
                break;
                case I18NLanguage.Chinese_Traditional:
		        _text = I18NCSVParser.LanguageBag[id].chinese_traditional;
                break;
                default:
                PlayerPrefs.SetInt("Language", (int)I18NLanguage.Korean);
                retry = true;
                break;
            }
        }

        return _text;
    }

	public static string Get(int id)
	{
		return Get(id.ToString());
	}


	public static string GetPrice(string id, string productID)
	{
		string price = string.Empty;
		 // With no inventory products, or no details for productID, the text table's entry for id
		 // is used.
		 if (AndroidInAppPurchaseManager.Client.Inventory.Products.Count > 0)
		 {
		    GoogleProductTemplate template;
			template = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(productID);
			if (template != null)
				price = template.LocalizedPrice;
			else
				price = Get(id);
		 }
		 else
		 {
			price = Get(id);
		 }
		return price;
	}
}
