/*
 * Parses tab-separated localized text into the static LanguageBag, keyed by id. SetCSV stores the
 * text and marks it unloaded. The first Instance access, or a later Load call, fills the bag,
 * skipping the header line and turning ^ into line breaks. Columns are id, English, Korean,
 * German, Russian, Turkish, Portuguese, Spanish, simplified and traditional Chinese.
 */
using UnityEngine;

using System.Collections.Generic;


public class I18NCSVParser
{
	public class LanguageData
	{
		public string korean;
		public string english;
		public string german;
		public string russian;
		public string turkish;
		public string portuguese;
		public string spanish;
		public string chinese_simplified;
		public string chinese_traditional;

		public LanguageData(string eng, string kor, string ger, string rus, string tur, string pt, string es, string zs, string zt)
		{
			english = eng;
			korean = kor;
			german = ger;
			russian = rus;
			turkish = tur;
			portuguese = pt;
			spanish = es;
			chinese_simplified = zs;
			chinese_traditional = zt;
		}
	}
	

	private static string m_csvText;

	private static bool isLoad = false;

	public static Dictionary<string, LanguageData> LanguageBag = new Dictionary<string, LanguageData>();

	protected I18NCSVParser()
	{
		// Instance builds the parser only once, so text given by a later SetCSV needs an explicit
		// Load call.
		Load();
	}

	public static void SetCSV(string text)
	{
		m_csvText = text;
		isLoad = false;
	}


	private static I18NCSVParser m_instance;

	public static I18NCSVParser Instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new I18NCSVParser();
			return m_instance;
		}
	}

	public static bool IsLoad
	{
		get
		{
			return isLoad;
		}
	}

	public void Load()
	{
		if (!isLoad)
		{
			LanguageBag.Clear();
			// SetCSV must run first, since m_csvText starts unset.
			string[] lines = m_csvText.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
			
			for (int i = 1; i < lines.Length; i++)
			{
				// A line with fewer than ten tab-separated fields makes the constructor call below
				// index past the array.
				string[] fields = lines[i].Split('\t');

				// multiline
				for (int j = 1; j < fields.Length; j++)
				{
					fields[j] = CreateMultiLine(fields[j]);
				}			

				// A duplicate id throws from Dictionary.Add; empty lines were left out by the split.
				LanguageBag.Add(fields[0], new LanguageData(fields[1] ,fields[2], fields[3], fields[4], fields[5], fields[6], fields[7], fields[8], fields[9]));
			}
			isLoad = true;
		}
	}

    private string CreateMultiLine(string text)
	{
		string result = null;
		if (text.Contains("^"))
		{
			// For example "A^B" becomes "A", a line break, then "B".
			string[] parts = text.Split('^');
			for (int i = 0; i < parts.Length; i++)
			{
				result += parts[i];
				if (i != (parts.Length - 1)) result += "\n";					
			}
		}
		else
		{
			result = text;
		}

		return result;
	}
}
