// Stand-in for the Tapjoy plug-in's TJPlacement: a placement is ready once its content was requested,
// and showing it prints the offer wall. Showing earns nothing by itself (see TJCurrency).
using System;

namespace Tapjoy
{
	public class TJPlacement
	{
		bool requested;

		TJPlacement(string name) { Name = name; }

		public string Name { get; private set; }

		public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }

		public void RequestContent() { requested = true; }

		public bool IsContentReady() { return requested; }

		public void ShowContent()
		{
			Console.WriteLine("[offerwall] " + Name);
		}
	}
}
