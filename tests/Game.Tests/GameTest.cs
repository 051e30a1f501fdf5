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

		public virtual void Dispose()
		{
			Assert.Empty(Engine.Exceptions);
			Directory.Delete(m_dir, true);
		}
	}
}
