/*
 * Waypoints form a graph. Each one lists its linked neighbours, and every awakened waypoint sits
 * in a shared static list, from which the links can be made two-way or a random waypoint drawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Custom.WayPoints
{
	public class WayPoint : MonoBehaviour
	{
		private static List<WayPoint> allWayPoints = new List<WayPoint>();

		public List<WayPoint> WayPointsList = new List<WayPoint>();

		void Awake()
		{
			allWayPoints.Add(this);
		}

		void OnDestroy()
		{
			allWayPoints.Remove(this);
		}

		public static void CreateBiDirectionalLinks()
		{
			foreach (WayPoint wayPoint in allWayPoints)
			{
				foreach (WayPoint link in wayPoint.WayPointsList)
				{
					if (!link.WayPointsList.Contains(wayPoint))
					{
						link.WayPointsList.Add(wayPoint);
					}
				}
			}
		}

		public static WayPoint GetRandomWayPoint()
		{
			return allWayPoints[Random.Range(0, allWayPoints.Count)];
		}

		public Vector2 CurrentWayPoint()
		{
			// Drops the height, giving the waypoint's position on the x, z plane.
			return new Vector2(transform.position.x, transform.position.z);
		}
	}
}
