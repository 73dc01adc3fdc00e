/*
 * Sends one analytics custom event named by the category, with the action and, when given, the
 * label as its data.
 */
using UnityEngine;
using System.Collections.Generic;

public class BP_UnitedAnalytics : BP_Singleton<BP_UnitedAnalytics>
{
	public void AddEvent(string category, string action, string label = null)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("action", action);
		if(label != null)
			eventData.Add("label", label);

		UnityEngine.Analytics.Analytics.CustomEvent(category, eventData);
	}
}
