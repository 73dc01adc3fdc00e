/*
 * Drives a fresh game through the helpers in Play, which start each test on new saved data. Each
 * test sets up a board, places or fires balls, runs frames with "wait" commands, then checks
 * score, ball and game states, the UI screen, lives or the log. The tests cover difficulty, bursts
 * and drops, wall bounces, the cannon's aim, the Escape key and buying on the lost screen.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;
using State = BP_GameManager.GameState;
using UIState = BP_UIManager.UIState;

// The rules the jobs rest on: difficulty, bursts and falls, the cannon, the Escape key and the lost screen.
public class RuleTests : Play
{
	[Fact]
	public void DifficultyGrowsByLevelAndBallsTakeOnlyItsColours()
	{
		StartLevel();
		// Each row is level, colours, rows and speed; level 11, for example, expects 6 colours, 20
		// rows and speed 0.15.
		foreach (float[] d in new[] { new[] { 4, 4, 10, 0.1f }, new[] { 11, 6, 20, 0.15f }, new[] { 40, 6, 24, 0.175f } })
		{
			Grid.ResetGrid();
			Grid.BuildLevel((int)d[0]);
			Assert.Equal(new[] { d[1], d[2], d[3] }, new[] { Difficulty.colors, Difficulty.rows, Difficulty.speed });
			var colours = Grid.spots.Where(s => s.ball != null).Select(s => (int)s.ball.color).Distinct().ToList();
			Assert.Equal(d[1], colours.Count);
			// With exactly d[1] distinct enum values, all below d[1], the board uses precisely the
			// first d[1] colours.
			Assert.True(colours.Max() < d[1]);
		}
	}

	[Fact]
	public void ABurstOfFourWithABallHangingFromItScoresGroupExtraAndDrop()
	{
		StartLevel();
		Paint(BP_Ball.BallColor.Red);
		BallAt(0, 4).color = BallAt(0, 5).color = BallAt(0, 6).color = BP_Ball.BallColor.Blue;
		// Half a ball right and a row below (0,5), the yellow ball touches only the blue (0,5) and
		// (0,6), so it will lose its hold once they burst.
		BP_Ball hanging = Snap(BP_Ball.BallColor.Yellow, BallAt(0, 5).transform.position + new Vector3(4 / 11f, -0.66f));
		Do("wait 0.2");
		Assert.Equal(0, Score);
		// This blue joins (0,4), (0,5) and (0,6) into four, and the expected 200 adds the three
		// parts the test name lists.
		Snap(BP_Ball.BallColor.Blue, BallAt(0, 6).transform.position + new Vector3(4 / 11f, -0.66f));
		Do("wait 0.2");
		Assert.Equal(100 + 50 + 50, Score);
		Assert.Equal(BP_Ball.BallState.Falling, hanging.ballState);
		Assert.True(WaitFor(() => !hanging.gameObject.activeInHierarchy, 5));
	}

	BP_Ball Snap(BP_Ball.BallColor color, Vector3 at)
	{
		BP_Ball ball = BP_Pool.Instance.GetBall();
		ball.color = color;
		// The ball is made the cannon's shot ball before snapping, as a fired ball would be.
		Cannon.shotBall = ball;
		Grid.SnapBall(ball, at);
		return ball;
	}

	[Fact]
	public void ABallBouncesOffTheSideWall()
	{
		StartLevel();
		BP_Ball ball = Cannon.currentBall;
		Do("tap 40 200");
		Assert.True(ball.ballDirection.x < 0);
		Assert.True(WaitFor(() => ball.ballDirection.x > 0, 1));
		Assert.InRange(ball.transform.position.x, -4, 4);
		Assert.Equal(BP_Ball.BallState.Moving, ball.ballState);
	}

	[Fact]
	public void TheCannonAngleIsClampedAndATouchBeyondTheWallsDoesNotShoot()
	{
		StartLevel();
		Do("hold 700 100");
		// localEulerAngles runs from 0 to 360, so 280 is -80: the aim is held within 80 degrees
		// either side.
		Assert.Equal(280, Cannon.transform.localEulerAngles.z, 2);
		Do("hold 20 100");
		Assert.Equal(80, Cannon.transform.localEulerAngles.z, 2);
		BP_Ball ball = Cannon.currentBall;
		// A release at x = 5 lies beyond the wall, so the same ball must still sit in the cannon.
		Do("release 5 600", "wait 0.5");
		Assert.Same(ball, Cannon.currentBall);
		Assert.Equal(BP_Ball.BallState.Cannon, ball.ballState);
	}

	[Fact]
	public void EscapeMovesBetweenScreensAsTheUIManagerSays()
	{
		UIState[] seen = new UIState[8];
		// Escape on the main menu opens Exit; the next Escape returns to Menu.
		Do("key Escape");
		seen[0] = UI.state;
		Do("key Escape", "click BP_MainMenuActions.StartGame", "key Escape");
		seen[1] = UI.state;
		StartLevel();
		Do("key Escape");
		seen[2] = UI.state;
		Do("key Escape");
		seen[3] = UI.state;
		Lose();
		Do("key Escape");
		seen[4] = UI.state;
		Do("click BP_LostActions.OnCancel", "key Escape");
		seen[5] = UI.state;
		Do("click BP_MainMenuActions.GooglePlay");
		seen[6] = UI.state;
		Do("key Escape");
		seen[7] = UI.state;
		Assert.Equal(new[] { UIState.Exit, UIState.Menu, UIState.Pause, UIState.Game, UIState.Lost, UIState.Menu, UIState.PlayGames, UIState.Menu }, seen);
	}

	[Fact]
	public void ABuyOnTheLostScreenStopsTheCountdownAndPaidStarsAllowContinue()
	{
		StartLevel();
		// With no lives left, Lose ends on the lost screen.
		Game.Lives = 0;
		Lose();
		// SoomlaStore.Pays is false, so this buy only logs analytics, and after 12 seconds the
		// game is still Lost with 0 lives.
		Do("click BP_LostActions.OnBuy120 Lost", "wait 12");
		Assert.Equal(State.Lost, Game.State);
		Assert.Contains("Analytics: IAP action=Buy 120 Lives Clicked, label=Lost", Log);
		Assert.Equal(0, Game.Lives);
		SoomlaStore.Pays = true;
		Do("click BP_LostActions.OnBuy30 Lost", "wait 1.1");
		Assert.Equal(30, Game.Lives);
		Assert.True(UI.Lost.GetComponent<BP_LoseScreenSwitch>().Yes.activeInHierarchy);
		Do("click BP_LostActions.OnCancel");
		Assert.Equal(State.GameOver, Game.State);
	}
}
