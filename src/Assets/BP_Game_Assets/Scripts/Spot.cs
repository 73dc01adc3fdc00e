/*
 * Holds a grid position, the ball sitting there and its row index. MoveSpot shifts the position
 * and drags any attached ball with it.
 */
using UnityEngine;

[System.Serializable]
public class Spot {
    public Vector3 pos;
    public BP_Ball ball;
    public int spotRowIndex;
    
    public Spot(Vector3 pos, BP_Ball ball, int spotRowIndex) {
        this.pos = pos;
        this.ball = ball;
        this.spotRowIndex = spotRowIndex;
    }

    public void MoveSpot(Vector3 movementVector) {
        pos += movementVector;
        if (ball) {
            ball.gameObject.transform.position = pos;
        }
    }
}
