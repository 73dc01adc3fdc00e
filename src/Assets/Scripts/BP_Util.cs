/*
 * Helpers for ball setup. RandomBallColor picks uniformly from the first Difficulty.colors
 * BallColor values, with an exclusive upper bound. For example, 3 colors out of 5 gives indices 0
 * to 2, and a count of 5 or more picks from all of them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class BP_Util {


	public static BP_Ball.BallColor RandomBallColor()
	{

		List<BP_Ball.BallColor> BallColorList = Enum.GetValues(typeof(BP_Ball.BallColor)).Cast<BP_Ball.BallColor>().ToList();
		int colors = Difficulty.colors;

		if(colors >= BallColorList.Count){
			return BallColorList[UnityEngine.Random.Range(0,BallColorList.Count)];
		}else{
			return BallColorList[UnityEngine.Random.Range(0,colors)];
		}
	}

}
