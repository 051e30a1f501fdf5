// Stand-in for the Tapjoy plug-in's earned-currency notice. No currency is earned unless a test says so.
using System;

namespace Tapjoy
{
	public static class TJCurrency
	{
		/// <summary>Currency name and amount earned from the offer wall.</summary>
		public static event Action<string, int> OnEarnedCurrency;

		/// <summary>For tests only: the player earned amount of currencyName.</summary>
		public static void AwardForTest(string currencyName, int amount)
		{
			if (OnEarnedCurrency != null) OnEarnedCurrency(currencyName, amount);
		}
	}
}
