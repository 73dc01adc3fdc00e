using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the game from the start through the host's scene and commands, with its own saved data and log.
public abstract class Play : IDisposable
{
	protected static readonly string Prefs = Path.Combine(Path.GetTempPath(), "bubble_shooter_test_prefs");
	StringWriter log = new StringWriter();

	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
		File.Delete(Prefs);
		SoomlaStore.Pays = false;
		Outbid.videoAvailable = true;
		Restart();
	}

	// the program started again on the same saved data
	protected void Restart()
	{
		Engine.Unload();
		BP_GameManager.g_state = BP_GameManager.GameState.Menu;
		log.GetStringBuilder().Clear();
		Console.SetOut(log);
		GameScene.Load();
	}

	public void Dispose()
	{
		Engine.Unload();
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
	}

	protected string Log { get { return log.ToString(); } }
	protected string LastAd { get { return Log.Split('\n').Last(l => l.Contains("Outbid: ")).Trim(); } }
	protected void ClearLog() { log.GetStringBuilder().Clear(); }
	protected BP_GameManager Game { get { return BP_GameManager.Instance; } }
	protected BP_UIManager UI { get { return BP_UIManager.Instance; } }
	protected BP_Grid Grid { get { return BP_Grid.Instance; } }
	protected BP_Cannon Cannon { get { return BP_Cannon.Instance; } }
	protected int Score { get { return BP_Score.Instance.Score; } }
	protected float BoardY { get { return Grid.gameWeight.transform.position.y; } }

	protected void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Command(command);
	}

	protected void StartLevel()
	{
		Do("click BP_MainMenuActions.StartGame", "click BP_TutorialActions.StartGame", "wait 0.2");
	}

	protected bool WaitFor(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds / Time.deltaTime && !condition(); i++) Engine.Frame();
		return condition();
	}

	// row r of the board starts at y = 1.5 and every other row is shifted half a ball right
	protected BP_Ball BallAt(int row, int column)
	{
		Vector3 at = new Vector3(-4 + 4 / 11f + column * 8 / 11f + row % 2 * 4 / 11f, 1.5f + row * (8 / 11f - 0.07f));
		return Grid.spots.First(s => s.ball != null && Vector3.Distance(s.pos, at) < 0.05f).ball;
	}

	protected void Paint(BP_Ball.BallColor color)
	{
		foreach (Spot spot in Grid.spots.Where(s => s.ball != null)) spot.ball.color = color;
	}

	// a blue ball shot straight up into a blue pair on a red board
	protected void ShootPair()
	{
		Paint(BP_Ball.BallColor.Red);
		BallAt(0, 5).color = BallAt(1, 5).color = Cannon.currentBall.color = BP_Ball.BallColor.Blue;
		Do("tap 360 700", "wait 0.5");
	}

	// a shot that bursts nothing (no green on the first levels), then the board comes down to the lose line
	protected void Lose()
	{
		Do("wait 0.2");
		Cannon.currentBall.color = BP_Ball.BallColor.Green;
		Do("tap 360 700");
		Assert.True(WaitFor(() => Game.State == BP_GameManager.GameState.Lost, 120));
	}
}
