/*
 * Runs the descending bubble grid. BuildLevel sets the level's difficulty, lays out empty landing
 * spots, generates the first rows of balls and places the weight above them. FixedUpdate then
 * moves every spot and the weight down each physics step, generating further row batches as the
 * top row descends. SnapBall attaches a shot ball to the nearest empty spot and links neighbours.
 * After a few frames, DelayedCalculation removes a large enough same-colour cluster, drops balls
 * no longer connected to the top row, scores and checks for a win. The spots list, topBalls and
 * currentEndRow are shared by all of these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class BP_Grid : BP_Singleton<BP_Grid>
{
	//Gameplay Settings
	private float pointBetweenMargins;
	/// <summary>
	/// Total rows for the level, taken from Difficulty.rows. Only visibleGridRows are built at
	/// first; the rest are streamed in batches of cachedGridRows.
	/// </summary>
	private int gridRows;
	public int visibleGridRows;
	public int cachedGridRows;
	public int numberOfBallsPerRow;
	private int colorNumber;
	public int gridSpots, spotsPerRow;
	public float startingYGridLimit = 1.5f;
	public float startingXGridLimit = -3.63f;
	public float distanceBetweenBallsYOffset = 0.07f;

	//Cached Objects
	public List<Spot> spots = new List<Spot>();
	/// <summary>
	/// Same-colour balls found by CalculateCollisions from the snapped ball; cleared before each
	/// search.
	/// </summary>
	List<BP_Ball> currentBallCluster = new List<BP_Ball>();
	/// <summary>
	/// Balls reachable through neighbour links from the top row; anything outside it falls.
	/// </summary>
	List<BP_Ball> currentLooseBallCluster = new List<BP_Ball>();
	List<BP_Ball> currentBalls = new List<BP_Ball>();
	private BP_Ball cachedBP_Ball;
	public GameObject gameWeight;
	public GameObject leftWall, rightWall;
	/// <summary>
	/// Stationary balls of another colour touching the cluster; their neighbour lists are pruned
	/// once the cluster is removed.
	/// </summary>
	List<BP_Ball> affectedBalls = new List<BP_Ball>();
	/// <summary>
	/// Balls in the highest generated row. They anchor the loose-ball search, and the game is won
	/// when this list empties on the final row.
	/// </summary>
	List<BP_Ball> topBalls = new List<BP_Ball>();
	
	/// <summary>
	/// A spot in the highest generated row; its row index and height drive row streaming and the
	/// win check.
	/// </summary>
	public Spot currentEndRow;
	/// <summary>
	/// Position of row 0. yGridLimit moves down with the grid so that newly generated rows line up
	/// with those already moved.
	/// </summary>
	private float xGridLimit = -3.63f, yGridLimit = 1.5f;
	private float movementVector;
	public bool gameIsRunning;

	//Star object
	public GameObject starPrefab;
	private Queue<GameObject> stars = new Queue<GameObject>();
	public static event Action WonEvent;
	/// <summary>
	/// False from SnapBall until DelayedCalculation finishes, so no rows are streamed in while a
	/// shot is being resolved.
	/// </summary>
	bool canCheckEndgame;

	//Temp declaration for recursion performance
	int k;

	/// <summary>
	/// Inner width divided by balls per row, so a full row spans wall to wall. Walls at ±4 with
	/// scale 0.5 give 7.5, and 10 balls per row give 0.75.
	/// </summary>
	public float BallDimension
	{
		get
		{
			return distanceBetweenMargins/numberOfBallsPerRow;
		}
	}

	float distanceBetweenMargins
	{
		get
		{
			// Adding absolute x values gives the gap between wall centres when the walls sit on
			// opposite sides of zero; half of each wall's width is then subtracted.
			return Mathf.Abs(rightWall.transform.position.x) + Mathf.Abs(leftWall.transform.position.x) - rightWall.transform.localScale.x/2 - leftWall.transform.localScale.x/2;
		}
	}

	void FixedUpdate()
	{
		if(BP_GameManager.Instance.State != BP_GameManager.GameState.Game)
			return;
		
		if(gameIsRunning)
		{
			// Negative speed per second times the step time. Speed 0.1 with a 0.02 step moves
			// everything 0.002 down.
			movementVector = -Difficulty.speed * Time.deltaTime;
			for(int i = 0; i < spots.Count; i++)
			{
				spots[i].MoveSpot(new Vector3(0, movementVector));
			}
			gameWeight.transform.Translate(new Vector3(0, movementVector));
			yGridLimit += movementVector;

			if(canCheckEndgame)
			{
				// Streams rows only while the final row has not been generated and the current top
				// row has dropped below y 6.
				if(currentEndRow != null && gridRows != currentEndRow.spotRowIndex+1 && currentEndRow.pos.y < 6)
				{
					// The batch is clamped to gridRows. With 20 rows, end row 9 and a cache of 8,
					// rows 10 to 17 are made; at end row 17, 18 + 8 exceeds 20, so only rows 18
					// and 19 are made.
					if((currentEndRow.spotRowIndex + 1) + cachedGridRows > gridRows)
					{
						GenerateRows(currentEndRow.spotRowIndex + 1, gridRows);
					}
					else
					{
						GenerateRows(currentEndRow.spotRowIndex + 1, currentEndRow.spotRowIndex + 1 + cachedGridRows);
					}
				}
			}
		}
	}

	void Awake()
	{
		pointBetweenMargins = rightWall.transform.position.x + rightWall.transform.localScale.x/2 + (leftWall.transform.position.x - leftWall.transform.localScale.x / 2);

		// Left wall's inner edge plus half a ball, so the first ball's edge touches the wall.
		startingXGridLimit = leftWall.transform.position.x + leftWall.transform.localScale.x/2 + BallDimension/2;
	}

	void Start()
	{
		BP_UIManager.Instance.playground.SetActive(true);
		// Centres the cannon horizontally between the walls, keeping its height and depth.
		BP_Cannon.Instance.transform.position = new Vector3(pointBetweenMargins/2, BP_Cannon.Instance.transform.position.y, BP_Cannon.Instance.transform.position.z);
		BP_UIManager.Instance.playground.SetActive(false);
	}

	public void BuildLevel(int currentLevel)
	{
		// Must run first, because gridRows below is read from the Difficulty values it sets.
		SetDifficulty(currentLevel);

		BP_UnitedAnalytics.Instance.AddEvent("Started", "Level" + currentLevel);

		//Calculate How many rows are necessary to generate now
		gridRows = Difficulty.rows;

		//Generate all grid spots
		for(int i = gridSpots-1; i > 0; i--)
		{
			// Empty landing spots below yGridLimit, stored with row index -1. Odd rows hold one
			// fewer spot and are shifted half a ball, giving hex packing; the row pitch is
			// BallDimension minus the y offset.
			for(int h = 0; h < spotsPerRow - i%2; h++)
			{
				float x = xGridLimit + h*BallDimension + (i%2*BallDimension/2);
				float y = yGridLimit - (i*(BallDimension - distanceBetweenBallsYOffset));
				
				spots.Add(new Spot(new Vector2(x, y), null, -1));
			}
		}

		//Generate top half of board
		int minimumRowsToGenerate = gridRows - visibleGridRows;

		// Short levels are built whole. For example, 6 rows with 10 visible gives -4, so rows 0 to
		// 5 are built; 20 rows builds only rows 0 to 9 now.
		if(minimumRowsToGenerate <= 0)
		{
			GenerateRows(0, gridRows);
		}
		else
		{
			GenerateRows(0, visibleGridRows);
		}

		//Get Game Weight in its place
		float gameWeightY = yGridLimit + (gridRows-1)*BallDimension + 0.425f + gridRows*(-distanceBetweenBallsYOffset) + (gameWeight.GetComponent<SpriteRenderer>().sprite.bounds.size.y/2)*gameWeight.transform.localScale.x;

		gameWeight.transform.position = new Vector3(pointBetweenMargins/2, gameWeightY);

		BP_Cannon.Instance.canShoot = true;
	}

	void SetDifficulty(int level)
	{
		// Each level sets colours, rows and speed; levels above 12 and any unlisted value use 6
		// colours, 24 rows and 0.175 speed.
		switch(level)
		{
			case 1: AdjustDifficulty(3, 6, 0.075f); break;
			case 2: AdjustDifficulty(3, 8, 0.075f); break;
			case 3: AdjustDifficulty(3, 10, 0.1f); break;
			case 4: AdjustDifficulty(4, 10, 0.1f); break;
			case 5: AdjustDifficulty(4, 12, 0.125f); break;
			case 6: AdjustDifficulty(4, 14, 0.125f); break;
			case 7: AdjustDifficulty(5, 14, 0.125f); break;
			case 8: AdjustDifficulty(5, 16, 0.15f); break;
			case 9: AdjustDifficulty(5, 18, 0.15f); break;
			case 10: AdjustDifficulty(5, 20, 0.175f); break;
			case 11: AdjustDifficulty(6, 20, 0.15f); break;
			case 12: AdjustDifficulty(6, 22, 0.15f); break;
			default: AdjustDifficulty(6, 24, 0.175f); break;
		}
	}

	void AdjustDifficulty(int colors, int rows, float speed)
	{
		Difficulty.colors = colors;
		Difficulty.rows = rows;
		Difficulty.speed = speed;
	}

	/// <summary>
	/// Builds rows from start up to but not including end, with pooled random-colour balls, and
	/// appends their spots to the shared list. topBalls is cleared first, so only the new last row
	/// becomes the anchor set, and currentEndRow ends on that row's last spot.
	/// </summary>
	public void GenerateRows(int start, int end)
	{
		topBalls.Clear();
		
		for(int i = start; i < end; i++)
		{
			for(int h = 0; h < spotsPerRow - i%2; h++)
			{
				BP_Ball ball = BP_Pool.Instance.GetBall();

				float x = xGridLimit + h*BallDimension + (i%2*BallDimension/2);
				float y = yGridLimit + i*(BallDimension - distanceBetweenBallsYOffset);
				
				// The ball is placed at the position rounded to hundredths, while its spot keeps
				// the unrounded coordinates.
				ball.transform.position = ExtendedVector(x, y);
				Spot spot = new Spot(new Vector2(x, y), ball, i);
				spots.Add(spot);

				if(i == (end-1))
				{
					currentEndRow = spot;
					topBalls.Add(ball);
				}

				ball.gameObject.SetActive(true);
			}
		}

		// Neighbour links are rebuilt for every occupied spot, not only the new rows.
		StartCoroutine(DelayedInitializeNeighbour(spots));
	}

	IEnumerator DelayedInitializeNeighbour(List<Spot> spots)
	{
		//Defines how many frames to wait before executing calculation. Avoid bug when instantiating pooled objects
		for(int i = 0; i < 4; i++)
		{
			yield return new WaitForEndOfFrame();
		}

		for(int i = 0; i < spots.Count; i++)
		{
			if(spots[i].ball != null)
			{
				spots[i].ball.InitializeNeighbours();
			}
		}
	}

	Vector3 ExtendedVector(float x, float y)
	{
		// Rounds to hundredths: 1.2345 becomes round(123.45) / 100 = 1.23, with z set to 0.
		return new Vector3(Mathf.Round(x*100)/100, Mathf.Round(y*100)/100, 0);
	}

	void OnDrawGizmos()
	{
		for(int i = 0; i < spots.Count; i++)
		{
			// Empty spots are drawn larger than occupied ones, so free landing places stand out in
			// the editor.
			if(spots[i].ball == null)
			{
				Gizmos.DrawSphere(spots[i].pos, 0.225f);
			}
			else
			{
				Gizmos.DrawSphere(spots[i].pos, 0.125f);
			}
		}
	}

	public void SnapBall(BP_Ball ball, Vector3 position)
	{
		// Passing false turns collision between the cannon and the shot ball back on.
		Physics.IgnoreCollision(BP_Cannon.Instance.GetComponent<CapsuleCollider>(), BP_Cannon.Instance.shotBall.GetComponent<SphereCollider>(), false);
		canCheckEndgame = false;

		if(BP_Cannon.Instance.shotBall == ball)
		{
			BP_Cannon.Instance.shotBall = null;
		}

		//Find correct spot
		float lowestDistance = 20;
		int lowestDistanceIndex = 0;
		for(int i = 0; i < spots.Count; i++)
		{
			if(spots[i].ball == null)
			{
				if(Vector3.Distance(position, spots[i].pos) < lowestDistance)
				{
					lowestDistance = Vector3.Distance(position, spots[i].pos);
					lowestDistanceIndex = i;
				}
			}
		}

		//Update location and spot information
		ball.transform.position = spots[lowestDistanceIndex].pos;
		spots[lowestDistanceIndex].ball = ball;

		// A ball landing in the top row becomes an anchor as well.
		if(spots[lowestDistanceIndex].spotRowIndex == currentEndRow.spotRowIndex)
		{
			topBalls.Add(ball);
		}

		ball.InitializeNeighbours();
		//For destroying and loosing ball efficiency, we force builder of neightbourgs to add him as reference
		//Add to referece should only be called in this occasion, never in FixedUpdate or any other shitty places
		for(int i = 0; i < ball.neighbours.Count; i++)
		{
			ball.neighbours[i].neighbours.Add(ball);
		}
		// The cluster check runs four frames later; the cannon stays blocked until it ends.
		StartCoroutine(DelayedCalculation(4, ball));
	}

	IEnumerator DelayedCalculation(int numberOfFrames, BP_Ball ball)
	{
		for(int i = 0; i < numberOfFrames; i++)
		{
			yield return new WaitForEndOfFrame();
		}

		// Both lists are shared with CalculateCollisions and must start empty for each shot.
		currentBallCluster.Clear();
		affectedBalls.Clear();
		CalculateCollisions(ball);

		// The shot ball joins the cluster only when a same-colour neighbour's search finds it
		// again. With a group size of 3, two connected reds plus the shot red count 3.
		if(currentBallCluster.Count >= BP_Constants.Instance.ballGroupSize)
		{
			BP_AudioManager.Instance.explosion.Play();

			for(int i = 0; i < currentBallCluster.Count; i++)
			{
				topBalls.Remove(currentBallCluster[i]);
				// Freeing the spot lets it be chosen by later snaps and drops the ball from
				// UpdateAllBubbles.
				spots.Find(x => x.ball == currentBallCluster[i]).ball = null;
				BP_Pool.Instance.PutBall(currentBallCluster[i]);
			}
			
			for(int i = 0; i < affectedBalls.Count; i++)
			{
				// Removed balls are pruned from touching balls' links, so the loose-ball search
				// does not walk into pooled balls.
				affectedBalls[i].neighbours = affectedBalls[i].neighbours.Except(currentBallCluster).ToList();
			}
			
			//Update array with all current balls for performance updates
			UpdateAllBubbles();

			//Evaluate falling balls
			List<BP_Ball> fallingBalls = (CalculateLooseBalls().Except(topBalls)).ToList();
			
			for(int i = 0; i < fallingBalls.Count; i++)
			{
				spots.Find(x => x.ball == fallingBalls[i]).ball = null;
			}
			
			for(int i = 0; i < fallingBalls.Count; i++)
			{
				fallingBalls[i].ballState = BP_Ball.BallState.Falling;
			}
			
			//Sum up score of Board Cleared
			BP_Score.Instance.Score += 
				BP_Constants.Instance.scoreGroup + 
					(currentBallCluster.Count - BP_Constants.Instance.ballGroupSize) * BP_Constants.Instance.scoreExtraBall + 
					fallingBalls.Count * BP_Constants.Instance.scoreDrop;

			//Check if won the game
			if(topBalls.Count == 0 && currentEndRow.spotRowIndex+1 == gridRows)
			{
				gameIsRunning = false;

				if(BP_Score.Instance.shouldAnimateHighscore)
				{
					BP_UIManager.Instance.AnimateHighscore();
					BP_Score.Instance.shouldAnimateHighscore = false;
				}

				// Stars go on spots between y -3.5 and the weight.
				List<Spot> endSpots = spots.FindAll(x => x.pos.y < gameWeight.transform.position.y && x.pos.y > -3.5f);

				BP_AudioManager.Instance.winGame.Play();

				StartCoroutine(StarScore(endSpots));

				BP_Cannon.Instance.canShoot = false;	

				//Show you win for a while
				for(int i = 0; i < 12; i++)
				{
					yield return new WaitForEndOfFrame();
				}

				StartCoroutine(DisableStars(endSpots));
			}
		}
		else
		{
			BP_AudioManager.Instance.hitBall.Play();
		}
		
		//Enable back cannon shoot function
		if(gameIsRunning)
		{
			BP_Cannon.Instance.canShoot = true;
		}

		canCheckEndgame = true;
	}

	IEnumerator StarScore(List<Spot> endSpots)
	{
		stars.Clear();
		
		BP_UIManager.Instance.youWinText.gameObject.SetActive(true);
		
		for(int i = 0; i < endSpots.Count; i++)
		{
			GameObject star = BP_Pool.Instance.GetStar();
			stars.Enqueue(star);
			
			star.transform.position = endSpots[i].pos;
			star.GetComponent<Animation>().Play("Star");
			
			yield return null;

			// Each star adds its score one frame after it appears.
			BP_Score.Instance.Score += BP_Constants.Instance.scoreStar;
		}
	}

	IEnumerator DisableStars(List<Spot> endSpots)
	{
		Debug.Log("### DisableStars called");
		for(int i = 0; i < endSpots.Count; i++)
		{
			GameObject star = stars.Dequeue();			
			BP_Pool.Instance.PutStar(star);
			yield return null;
		}
		
		BP_UIManager.Instance.youWinText.gameObject.SetActive(false);

		// After the stars are returned, the win is counted, the interstitial is shown in the
		// non-version1 build, and WonEvent is raised.
		BP_GameManager.Instance.GamesWon++;

		if(BP_Storage.RemovedAds == 0 && !BP_Constants.Instance.version1)
		{
			Debug.Log("### Calling interstitial");	
			BP_Ads.Instance.ShowInterstitial();
		}

		if(WonEvent != null)
			WonEvent();
	}

	public void UpdateAllBubbles()
	{
		currentBalls.Clear();
		// Snapshot of occupied spots for CalculateLooseBalls; it runs after the cluster's spots
		// are cleared, so removed balls are left out.
		currentBalls = spots.Where(x => x.ball != null).Select(x => x.ball).ToList();
	}

	public void CalculateCollisions(BP_Ball _ball)
	{
		// The radius is the ball scale, equal to BallDimension, so it reaches balls whose centres
		// are one ball width away; the mask limits hits to the ball layer.
		Collider[] _cols = Physics.OverlapSphere(_ball.transform.position, _ball.transform.localScale.x, 1 << BP_Constants.BallLayer);
		
		for(int i = 0; i < _cols.Length; i++)
		{
			if(_ball.GetComponent<Collider>() != _cols[i])
			{
				cachedBP_Ball = _cols[i].GetComponent<BP_Ball>();

				// Falling or moving balls are ignored, so only settled balls join clusters.
				if(cachedBP_Ball.ballState == BP_Ball.BallState.Stationary)
				{
					if(cachedBP_Ball.color == _ball.color)
					{
						if(!currentBallCluster.Contains(cachedBP_Ball))
						{
							currentBallCluster.Add(cachedBP_Ball);
							CalculateCollisions(cachedBP_Ball);
						}
					}
					else //Hitted a different ball
					{
						if(!affectedBalls.Contains(cachedBP_Ball))
						{
							affectedBalls.Add(cachedBP_Ball);
						}
					}
				}
			}
		}
	}

	List<BP_Ball> CalculateLooseBalls()
	{
		currentLooseBallCluster.Clear();

		// Flood-fills from each top ball; every current ball not reached is returned as loose.
		for(int i = 0; i < topBalls.Count; i++)
		{
			if(topBalls[i] != null)
			{
				k = 0;
				RecursiveLooseBall(topBalls[i]);
			}
		}

		List<BP_Ball> looseBalls = currentBalls.Except(currentLooseBallCluster).ToList();

		return looseBalls;
	}

	public void RecursiveLooseBall(BP_Ball _ball)
	{
		k++;
		for(int i = 0; i < _ball.neighbours.Count; i++)
		{
			// Visited balls are skipped, so cycles in the neighbour graph end; recursion depth
			// grows with the connected ball count.
			if(!currentLooseBallCluster.Contains(_ball.neighbours[i]))
			{
				currentLooseBallCluster.Add(_ball.neighbours[i]);
				RecursiveLooseBall(_ball.neighbours[i]);
			}
		}
	}

	public void ResetGrid()
	{
		// Coroutines stop first, so no delayed calculation touches the spots being cleared. Balls
		// go back to the pool before spots.Clear, because ClearBalls walks the spots.
		StopAllCoroutines();
		ClearBalls();

		spots.Clear();
		
		xGridLimit = startingXGridLimit;
		yGridLimit = startingYGridLimit;
	}

	public void ClearBalls()
	{
		for(int i = 0; i < spots.Count; i++)
		{
			if(spots[i].ball != null)
			{
				BP_Pool.Instance.PutBall(spots[i].ball);
			}
		}
	}
}
