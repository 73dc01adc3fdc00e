/*
 * Static colors, rows and speed, shared without any instance.
 */
using UnityEngine;

public class Difficulty {
    public static int colors;
    public static int rows;
    public static float speed;
}
