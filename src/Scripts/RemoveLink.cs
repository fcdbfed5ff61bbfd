/*
 * Each frame, removes every waypoint listed in RemoveLinks from the WayPointsList of the WayPoint
 * on this same GameObject.
 */
using System.Collections.Generic;
using Unity.Custom.WayPoints;
using UnityEngine;

public class RemoveLink : MonoBehaviour {

	public List<WayPoint> RemoveLinks = new List<WayPoint>();

	void Update () 
	{
		foreach (WayPoint w in RemoveLinks) 
		{
			if (gameObject.GetComponent<WayPoint> ().WayPointsList.Contains (w)) 
			{
				gameObject.GetComponent<WayPoint> ().WayPointsList.Remove (w);
			}
		}
	}
}
