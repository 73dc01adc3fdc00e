/*
 * Once ads are removed, moves this UI element a single time to the fixed local position x 0, y
 * -126.8.
 */
using UnityEngine;
using UnityEngine.UI;

public class BP_CenterObjectOnX : MonoBehaviour
{

		bool centered = false;

		void Update()
		{
				if ((!centered) && (BP_Storage.RemovedAds == 1)) {
						GetComponent<RectTransform>().localPosition = new Vector3(0, -126.8f, transform.position.z);
						centered = true;
				}
		}
}
