/*
 * Keeps reusable balls, stars and explosions as inactive children of this object. On enable, each
 * pool is filled with its configured count, and it is topped up by another full batch when it runs
 * low. Get methods take the first entry and activate it; Put methods deactivate an entry and
 * append it. Returning a ball while the UI is in the Game state also plays an explosion at its
 * position, which is pooled again after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BP_Pool : BP_Singleton<BP_Pool>
{
	public GameObject ballPrefab;
	public GameObject starPrefab;
	public GameObject explosionPrefab;
	
	public int ballCount;
	public int starCount;
	public int explosionCount;

	public List<BP_Ball> pooledBalls = new List<BP_Ball>();
	public List<GameObject> pooledStars = new List<GameObject>();
	public List<GameObject> pooledExplosions = new List<GameObject>();

	void OnEnable()
	{
		FillBallsPool();	
		FillStarsPool();
		FillExplosionsPool();
	}

	public BP_Ball GetBall()
	{
		// The ball pool refills when fewer than three remain; stars and explosions refill only
		// when empty.
		if(pooledBalls.Count < 3)
		{
			FillBallsPool();
		}

		//Get Pooled Ball
		BP_Ball _ball = pooledBalls[0];
		pooledBalls.Remove(_ball);
		// Each ball taken gets a fresh random colour and the stored colour-blind setting.
		_ball.color = BP_Util.RandomBallColor();

		_ball.ColorBlind = (BP_Storage.ColorBlind == 1);

		_ball.GetComponent<Collider>().enabled = true;
		_ball.gameObject.SetActive(true);

		return _ball;
	}

	public GameObject GetStar()
	{
		if(pooledStars.Count < 1)
		{
			FillStarsPool();
		}

		GameObject _star = pooledStars[0];
		pooledStars.Remove(_star);

		_star.SetActive(true);
		
		return _star;
	}

	public GameObject GetExplosion()
	{
		if(pooledExplosions.Count < 1)
		{
			FillExplosionsPool();
		}
		
		GameObject _exp = pooledExplosions[0];
		pooledExplosions.Remove(_exp);
		
		_exp.SetActive(true);
		
		return _exp;
	}

	public void PutBall(BP_Ball _ball)
	{
		if(_ball == null)
		{
			return;
		}

		// Links are cleared, so a reused ball starts without stale neighbours.
		_ball.neighbours.Clear();
		_ball.gameObject.SetActive(false);
		_ball.ballState = BP_Ball.BallState.Stationary;

		pooledBalls.Add(_ball);

		// Outside the Game UI state, for example when the grid is reset from a menu, balls return
		// without an explosion.
		if(BP_UIManager.Instance.state != BP_UIManager.UIState.Game)
		{
			return;
		}

		GameObject _exp = GetExplosion();
		_exp.transform.position = _ball.gameObject.transform.position;
		_exp.GetComponent<Animation>().Play("Explosion");
		StartCoroutine(PutExplosion(_exp));
	}

	IEnumerator PutExplosion(GameObject _exp)
	{
		yield return new WaitForSeconds(1.0f);
		
		// The explosion returns after one second, and only if it still exists.
		if(_exp != null)
		{
			pooledExplosions.Add(_exp);
			_exp.SetActive(false);
		}
	}

	public void PutStar(GameObject _star)
	{
		if(_star == null)
		{
			return;
		}

		_star.SetActive(false);
		pooledStars.Add(_star);
	}

	void FillBallsPool()
	{
		for(int i = 0; i < ballCount; i++)
		{
			BP_Ball _ball = InstantiateBall();
			pooledBalls.Add(_ball);
		}
	}
	
	void FillStarsPool()
	{
		for(int i = 0; i < starCount; i++)
		{
			GameObject _star = InstantiateStar();
			pooledStars.Add(_star);
		}
	}

	void FillExplosionsPool()
	{
		for(int i = 0; i < explosionCount; i++)
		{
			GameObject _exp = InstantiateExplosion();
			pooledExplosions.Add(_exp);
		}
	}

	BP_Ball InstantiateBall()
	{
		// Balls spawn at y 15 and are scaled to BallDimension, so filling this pool needs the grid
		// and its walls in place.
		GameObject _GameObject = Instantiate(ballPrefab, new Vector3(0, 15, 0), Quaternion.identity) as GameObject;
		_GameObject.transform.localScale = new Vector3(BP_Grid.Instance.BallDimension, BP_Grid.Instance.BallDimension, BP_Grid.Instance.BallDimension);
		_GameObject.transform.parent = transform;

		BP_Ball _ball = _GameObject.GetComponent<BP_Ball>();
		
		return _ball;
	}

	GameObject InstantiateStar()
	{
		GameObject _GameObject = Instantiate(starPrefab, transform.position, Quaternion.identity) as GameObject;
		_GameObject.transform.parent = transform;

		_GameObject.SetActive(false);

		return _GameObject;
	}

	GameObject InstantiateExplosion()
	{
		GameObject _GameObject = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
		_GameObject.transform.parent = transform;
		
		_GameObject.SetActive(false);
		
		return _GameObject;
	}
}
