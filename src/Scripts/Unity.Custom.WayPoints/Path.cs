/*
 * One candidate route in the waypoint search: an ordered list of waypoints from the start, its
 * accumulated cost, and the target used for the estimate. Extending a path copies the list, so
 * each open path owns its own route.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

namespace Unity.Custom.WayPoints
{
	public class Path : IComparable
	{
		/// <summary>
		/// Shared by every path; scales the remaining-cost estimate in EstimatedTotalCost.
		/// </summary>
		public static float HeuristicWeight = 1;

		private List<WayPoint> waypoints;
		private int currentCost;
		private WayPoint target;

		public Path (WayPoint start, WayPoint target)
		{
			this.target = target;
			waypoints = new List<WayPoint>();
			waypoints.Add(start);
			currentCost = 0;
		}

		public Path(Path path, WayPoint nextNode)
		{
            waypoints = new List<WayPoint>(path.WayPoints);
            target = path.target;
            currentCost = path.CurrentCost + PathFinder.CalculateCost(waypoints.Last(), nextNode);
            waypoints.Add(nextNode);
		}

        public List<WayPoint> WayPoints
        {
            get
            {
                return waypoints;
            }
        }

        public int CurrentCost
        {
            get
            {
                return currentCost;
            }
        }

        public int EstimatedTotalCost
        {
            get
            {
				return CurrentCost + (int)(PathFinder.CalculateCost (waypoints.Last (), target) * HeuristicWeight);
            }
        }

		public int CompareTo(object obj)
		{
			int diff;
            Path compPath = (Path)obj;
            diff = EstimatedTotalCost - compPath.EstimatedTotalCost;
            // Clamped to -1, 0 or 1, so List.Sort puts the lowest estimate first; estimates of 12
            // and 9 give 1.
            return Mathf.Clamp(diff,-1,1);
		}


	}
}
