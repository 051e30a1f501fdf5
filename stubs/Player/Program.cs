// The start: plays the Unity engine's part for the game in src/. It builds scene 0, runs frames and
// reads commands from standard input, one a line: tap NAME, back, wait SECONDS, show, quit.
using System;

namespace Player
{
	public static class Program
	{
		public static void Main()
		{
			Session session = new Session();
			session.Start();
			Console.WriteLine("ready: tap NAME, back, wait SECONDS, show, quit");
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null)
			{
				string output = session.Run(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
		}
	}
}
