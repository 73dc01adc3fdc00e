// Stand-in for EasyTouch (third-party touch input): the host raises the touch events; none while disabled.
using UnityEngine;

public class Gesture
{
	public Vector2 position;

	public Vector3 GetTouchToWorldPoint(float z)
	{
		return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
	}

	public Vector2 NormalizedPosition()
	{
		return new Vector2(position.x / Screen.width, position.y / Screen.height);
	}
}

public static class EasyTouch
{
	public delegate void TouchHandler(Gesture gesture);
	public static event TouchHandler On_TouchStart;
	public static event TouchHandler On_TouchUp;
	static bool enabled = true;

	public static void SetEnabled(bool enable) { enabled = enable; }

	public static void Touch(Gesture gesture, bool down)
	{
		TouchHandler handler = down ? On_TouchStart : On_TouchUp;
		if (enabled && handler != null) handler(gesture);
	}
}
