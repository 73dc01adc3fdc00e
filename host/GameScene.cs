// The scene: what the game's .unity scene and its prefabs hold, built in code and then loaded; and what `show` prints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Load builds every object of the scene with the helpers below and ends with Engine.Load; Show
/// reads the result back through the panels list and the game's singleton instances.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Panels in the order Panel made them, from which Show prints only the active ones; Load
	/// clears it first so a second load does not keep the panels of the first.
	/// </summary>
	static List<GameObject> panels = new List<GameObject>();

	/// <summary>
	/// UI objects get a RectTransform when created, as the labels and panels need; a null parent
	/// makes a root object.
	/// </summary>
	static GameObject Make(string name, Transform parent, bool active = true, bool ui = false)
	{
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, Transform parent, string text = "", bool active = true)
	{
		Text label = Make(name, parent, active, true).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Panels start inactive unless asked otherwise; Load makes only Menu active, so the scene
	/// opens on the menu.
	/// </summary>
	static GameObject Panel(string name, Transform canvas, bool active = false)
	{
		GameObject panel = Make(name, canvas, active, true);
		panels.Add(panel);
		return panel;
	}

	/// <summary>
	/// Position is set in world space and the scale sizes the collider, since the physics stub
	/// derives a box's extent and a sphere's radius from the transform's scale.
	/// </summary>
	static GameObject Body<T>(string name, Transform parent, Vector3 position, Vector3 scale, int layer) where T : Collider, new()
	{
		GameObject go = Make(name, parent);
		go.transform.position = position;
		go.transform.localScale = scale;
		go.layer = layer;
		go.AddComponent<T>();
		return go;
	}

	/// <summary>
	/// A root object passed through Engine.Prefab; the object it returns gets an Animation, and the
	/// pool takes two of these for its star and explosion effects.
	/// </summary>
	static GameObject Effect(string name)
	{
		GameObject effect = Engine.Prefab(Make(name, null));
		effect.AddComponent<Animation>();
		return effect;
	}

	// a panel's button group, re-centred once ads are removed, holding the Remove Ads button that hides then
	static GameObject RemoveAdsButton<TCentre>(string group, Transform panel, Vector3 position) where TCentre : MonoBehaviour, new()
	{
		GameObject buttons = Make(group, panel, true, true);
		buttons.transform.localPosition = position;
		buttons.AddComponent<TCentre>();
		GameObject removeAds = Label("RemoveAds", buttons.transform, "Remove Ads").gameObject;
		removeAds.AddComponent<BP_HideRemoveAds>();
		return removeAds;
	}

	public static void Load()
	{
		panels.Clear();
		// Screen size comes before anything reads the camera: at 720 by 1280 with orthographicSize
		// 8 the view is 16 units tall and 16 × 720 / 1280 = 9 wide, so x runs from -4.5 to 4.5.
		Screen.width = 720;
		Screen.height = 1280;
		Camera camera = Make("Main Camera", null).AddComponent<Camera>();
		camera.orthographicSize = 8;
		camera.transform.position = new Vector3(0, 0, -10);

		GameObject managers = Make("Managers", null);
		managers.AddComponent<BP_Storage>();
		BP_Constants constants = managers.AddComponent<BP_Constants>();
		constants.startLives = 3;
		constants.purchaseLives = 10;
		managers.AddComponent<BP_GameManager>();
		BP_UIManager ui = managers.AddComponent<BP_UIManager>();
		BP_AudioManager audio = managers.AddComponent<BP_AudioManager>();
		managers.AddComponent<BP_Ads>();
		BP_UnitedAnalytics analytics = managers.AddComponent<BP_UnitedAnalytics>();
		managers.AddComponent<BP_PlayServices>();
		managers.AddComponent<BP_Events>();
		managers.AddComponent<BP_Score>();
		audio.releaseBall.Add(managers.AddComponent<AudioSource>());
		audio.releaseBall.Add(managers.AddComponent<AudioSource>());
		audio.explosion = managers.AddComponent<AudioSource>();
		audio.hitBall = managers.AddComponent<AudioSource>();
		audio.winGame = managers.AddComponent<AudioSource>();
		audio.getHeart = managers.AddComponent<AudioSource>();

		// the board: 11 balls a row between walls whose inner sides are at x = -4 and 4
		GameObject board = Make("Grid", null);
		BP_Grid grid = board.AddComponent<BP_Grid>();
		grid.visibleGridRows = 8;
		grid.cachedGridRows = 4;
		grid.numberOfBallsPerRow = 11;
		grid.spotsPerRow = 11;
		grid.gridSpots = 12;
		// Each wall is 0.5 wide and centred at ±4.25, so its inner side is at 4.25 - 0.25 = 4 and
		// its outer side at 4.5, the edge of the view.
		grid.leftWall = Body<BoxCollider>("LeftWall", board.transform, new Vector3(-4.25f, 0), new Vector3(0.5f, 20, 1), BP_Constants.WallLayer);
		grid.rightWall = Body<BoxCollider>("RightWall", board.transform, new Vector3(4.25f, 0), new Vector3(0.5f, 20, 1), BP_Constants.WallLayer);
		// An 8 by 8 box centred at y 12 has its lower edge at 12 - 4 = 8, the top edge of the
		// view.
		grid.gameWeight = Body<BoxCollider>("GameWeight", board.transform, new Vector3(0, 12), new Vector3(8, 8, 1), BP_Constants.TopLayer);
		// A new Sprite's bounds default to zero size, so this one is given 1 by 1.
		grid.gameWeight.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds { size = new Vector3(1, 1) } };

		// Under the physics stub the sphere collider has radius 0.5 at scale 1; the Sprite child
		// shows the ball and the Number child's TextMesh goes to BP_Ball.
		GameObject ball = Engine.Prefab(Make("Ball", null));
		ball.layer = BP_Constants.BallLayer;
		ball.AddComponent<SphereCollider>();
		Make("Sprite", ball.transform).AddComponent<SpriteRenderer>();
		ball.AddComponent<BP_Ball>().text = Make("Number", ball.transform).AddComponent<TextMesh>();
		BP_Pool pool = Make("Pool", null).AddComponent<BP_Pool>();
		pool.ballPrefab = ball;
		pool.starPrefab = Effect("Star");
		pool.explosionPrefab = Effect("Explosion");
		pool.ballCount = 100;
		pool.starCount = 20;
		pool.explosionCount = 20;

		// the cannon at the bottom, the lose line above its balls
		GameObject playground = Make("Playground", null, false);
		ui.playground = playground;
		GameObject cannon = Body<CapsuleCollider>("Cannon", playground.transform, new Vector3(0, -6.5f), new Vector3(1, 1, 1), 0);
		cannon.AddComponent<BP_Cannon>();
		// At y -5 and 7.9 wide the lose line spans x -3.95 to 3.95, just inside the walls; the
		// Ignore Raycast layer keeps it out of default-mask raycasts, and as a trigger it gets
		// OnTriggerEnter for balls it overlaps.
		GameObject loseLine = Body<BoxCollider>("LoseLine", playground.transform, new Vector3(0, -5), new Vector3(7.9f, 0.1f, 1), Physics.IgnoreRaycastLayer);
		loseLine.GetComponent<BoxCollider>().isTrigger = true;
		loseLine.AddComponent<BP_LoseHandling>();

		Transform canvas = Make("Canvas", null, true, true).transform;
		ui.timeToLife = Label("TimeToLife", canvas);

		ui.Menu = Panel("Menu", canvas, true);
		BP_MainMenuActions menu = ui.Menu.AddComponent<BP_MainMenuActions>();
		menu.removeAdsButton = RemoveAdsButton<BP_CenterObjectOnX>("MenuButtons", ui.Menu.transform, new Vector3(-90, -126.8f));

		ui.Tutorial = Panel("Tutorial", canvas);
		ui.Tutorial.AddComponent<BP_TutorialActions>();
		Label("HowTo", ui.Tutorial.transform, "Touch to aim, lift to shoot; burst three of a colour");

		ui.Game = Panel("Game", canvas);
		ui.Game.AddComponent<BP_GameActions>();
		ui.scoreText = Label("Score", ui.Game.transform, "0");
		ui.levelTextGame = Label("LevelGame", ui.Game.transform);
		ui.lives = Label("Stars", ui.Game.transform);
		ui.levelText = Label("Level", ui.Game.transform, "", false);
		ui.touchAnywhereText = Label("TouchAnywhere", ui.Game.transform, "Touch anywhere to shoot", false);
		ui.youWinText = Label("YouWin", ui.Game.transform, "You Win", false);
		// The sound-off sign sits on the Game panel; BP_AudioManager.SetVolume shows it only when
		// the volume is 0.
		audio.Off = Label("SoundOff", ui.Game.transform, "Off");
		Text highscore = Label("Highscore", ui.Game.transform, "New Highscore!", false);
		ui.highscoreAnim = highscore.gameObject.AddComponent<Animation>();

		ui.Pause = Panel("Pause", canvas);
		ui.Pause.AddComponent<BP_PauseActions>();
		Label("Paused", ui.Pause.transform, "Paused");

		ui.Lost = Panel("Lost", canvas);
		ui.Lost.AddComponent<BP_LostActions>();
		ui.countdown = Label("Countdown", ui.Lost.transform);
		BP_LoseScreenSwitch lose = ui.Lost.AddComponent<BP_LoseScreenSwitch>();
		lose.Yes = Make("Continue", ui.Lost.transform, true, true);
		ui.restartLevelXText = Label("RetryLevel", lose.Yes.transform);
		ui.haveLifeX = Label("StarsLeft", lose.Yes.transform);
		lose.No = Make("NoStars", ui.Lost.transform, true, true);
		ui.restartLevelXText_video = Label("RetryLevelVideo", lose.No.transform);
		BP_VideoSwitch video = ui.Lost.AddComponent<BP_VideoSwitch>();
		video.Yes = Label("Video", lose.No.transform, "Watch a video for a star").gameObject;
		video.No = Label("NoVideo", lose.No.transform, "No video now").gameObject;
		video.analytics = analytics;
		BuyStarsButtonSwitch offer = ui.Lost.AddComponent<BuyStarsButtonSwitch>();
		offer.Buy30LifesButton = Label("Buy30", ui.Lost.transform, "Buy 30 stars").gameObject;
		offer.Buy120LifesButton = Label("Buy120", ui.Lost.transform, "Buy 120 stars").gameObject;

		ui.GameOver = Panel("GameOver", canvas);
		BP_GameOverActions over = ui.GameOver.AddComponent<BP_GameOverActions>();
		ui.overScoreText = Label("FinalScore", ui.GameOver.transform, "0");
		ui.beatOrNotText = Label("BeatOrNot", ui.GameOver.transform);
		over.removeAdsButton = RemoveAdsButton<BP_CenterObjectOnY>("GameOverButtons", ui.GameOver.transform, new Vector3(0, 40));

		ui.Exit = Panel("Exit", canvas);
		ui.Exit.AddComponent<BP_ExitActions>();
		Label("Question", ui.Exit.transform, "Quit the game?");

		ui.PlayGames = Panel("PlayGames", canvas);
		Label("SignedIn", ui.PlayGames.transform, "Google Play Games: signed in");

		// The shop panel is held by the menu script rather than BP_UIManager, but Panel still adds
		// it to the list Show reads.
		menu.shopPanel = Panel("Shop", canvas);
		menu.shopPanel.AddComponent<BP_ShopActions>();
		Label("Offer", menu.shopPanel.transform, "Stars for sale");

		Engine.Load();
	}

	/// <summary>
	/// World to pixel, origin bottom-left, rounded to whole pixels: the cannon at (0, -6.5) has
	/// viewport (0.5, -6.5 / 16 + 0.5 = 0.09375) and prints as (360, 120).
	/// </summary>
	static string Pixel(Vector3 world)
	{
		Vector3 v = Camera.main.WorldToViewportPoint(world);
		return string.Format("({0:0}, {1:0})", v.x * Screen.width, v.y * Screen.height);
	}

	// SOOMLA's example scene: one object with the example script, whose Start opens the example store window
	public static void LoadExample()
	{
		Make("Example", null).AddComponent<Soomla.Store.Example.Example>();
		Engine.Load();
	}

	/// <summary>
	/// Prints the active panels with their methods, every Text, a status line, the cannon when
	/// active and the grid's balls; the panel lines give the Class.Method names that the click
	/// command looks up.
	/// </summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		foreach (GameObject panel in panels.Where(p => p.activeInHierarchy))
		{
			// One script per panel is listed, the one GetComponent returns; PlayGames has no
			// script and prints its name alone.
			MonoBehaviour script = panel.GetComponent<MonoBehaviour>();
			s.Append("panel " + panel.name);
			if (script != null)
				s.Append(": " + string.Join(", ", script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(m => script.GetType().Name + "." + m.Name)));
			s.AppendLine();
		}
		foreach (Text text in Object.FindObjectsOfType(typeof(Text)))
			s.AppendLine("text " + text.gameObject.name + ": " + text.text);
		BP_GameManager game = BP_GameManager.Instance;
		s.AppendLine(string.Format("score {0}, highscore {1}, stars {2}, level {3}, state {4}", BP_Score.Instance.Score, BP_Storage.Score, game.Lives, game.currentLevel, game.State));
		BP_Cannon cannon = BP_Cannon.Instance;
		if (cannon != null && cannon.gameObject.activeInHierarchy)
		{
			float angle = cannon.transform.localEulerAngles.z;
			// localEulerAngles.z runs from 0 to 360; values above 180 are shown as negative, so
			// 350 prints as -10.0.
			s.AppendLine(string.Format("cannon at {0}, angle {1:0.0}, ball {2}, next {3}", Pixel(cannon.transform.position), angle > 180 ? angle - 360 : angle,
				cannon.currentBall != null ? cannon.currentBall.color.ToString() : "-", cannon.nextBall != null ? cannon.nextBall.color.ToString() : "-"));
		}
		foreach (Spot spot in BP_Grid.Instance.spots.Where(p => p.ball != null).OrderByDescending(p => p.pos.y).ThenBy(p => p.pos.x))
			s.AppendLine("ball " + spot.ball.color + (spot.ball.ColorBlind ? " [" + (int)spot.ball.color + "]" : "") + " at " + Pixel(spot.pos));
		return s.ToString();
	}
}
