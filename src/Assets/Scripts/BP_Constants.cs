/*
 * Layer indices used to build physics masks by shifting, plus tuning values exposed on a singleton
 * instance.
 */
using System;
using UnityEngine;

public class BP_Constants : BP_Singleton<BP_Constants> {
    public static int TopLayer = 10;
    public static int BallLayer = 9;
    public static int WallLayer = 8;

    public int startLives;
    public int purchaseLives;
    /// <summary>
    /// Four hours to recharge a life.
    /// </summary>
    public TimeSpan kLIFE_RECHARGE_TIME = new TimeSpan(4, 0, 0);

    public float ballFallSpeedMultiplier = 0.25f;
    public bool version1 = true;

    public float cannonBallSpeed = 15f;
    public float cannonMaxAngle = 80f;
    public int ballGroupSize = 3;

    public int scoreGroup = 100;
    public int scoreExtraBall = 50;
    public int scoreDrop = 50;
    public int scoreStar = 10;
}
