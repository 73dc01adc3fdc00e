/*
 * Once ads are removed, moves this UI element a single time to the fixed local position x 0, y
 * -23.
 */
using UnityEngine;
using UnityEngine.UI;

public class BP_CenterObjectOnY : MonoBehaviour
{
		bool centered = false;

		void Update()
		{
        if ((!centered) && (BP_Storage.RemovedAds == 1)) {
						GetComponent<RectTransform>().localPosition = new Vector3(0, -23, transform.position.z);
						centered = true;								
				}
		}
}
