using System;
using System.IO;
using Player;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test plays the game from the start in a data folder of its own, through the Player.</summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly Session Game = new Session();
		readonly string m_dir = Path.Combine(Path.GetTempPath(), "dig-test-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_dir);
			Game.Start();
		}

		/// <summary>Carries out the commands; each must find its object.</summary>
		protected void Play(params string[] commands)
		{
			foreach (string command in commands) Assert.Equal("", Game.Run(command));
		}

		/// <summary>Plays the commands and returns what the game and its plug-ins printed meanwhile (dialogs, ads, offer wall).</summary>
		protected string Printed(params string[] commands)
		{
			StringWriter printed = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(printed);
			try { Play(commands); }
			finally { Console.SetOut(console); }
			return printed.ToString();
		}

		/// <summary>Quits and starts the game again, as a new process on this machine would, with what it saved.</summary>
		protected void Restart()
		{
			Play("quit");
			Game.Start();
		}

		/// <summary>A player past the walk-through, at home: the save is made by the game itself.</summary>
		protected void StartReturning(Action setup = null)
		{
			GameManager.tutCount = 3;
			if (setup != null) setup();
			GameManager.Instance.SaveData();
			Restart();
			Play("wait 3", "tap UIButtonForGameStart", "wait 3");
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
		}

		/// <summary>Lets the game go on until done holds, at most for seconds.</summary>
		protected void WaitUntil(Func<bool> done, float seconds)
		{
			for (float t = 0; t < seconds && !done(); t += 0.25f) Play("wait 0.25");
			Assert.True(done(), "still waiting after " + seconds + " s");
		}

		/// <summary>Waits out the end of the day; a stamina tip shown on the way (one day in eleven) is closed.</summary>
		protected void EndOfDay()
		{
			Func<bool> over = () => GameManager.Instance.currentPlayType == GameManager.PlayType.Home || GameManager.Instance.currentPlayType == GameManager.PlayType.UI;
			WaitUntil(over, 60);
			if (IngameUIManager.Instance.isTip) Play("tap UIButtonCloseTipButton");
			WaitUntil(() => !IngameUIManager.Instance.isDeathTip && over(), 10);
		}

		public virtual void Dispose()
		{
			Assert.Empty(Engine.Exceptions);
			Directory.Delete(m_dir, true);
		}
	}
}
