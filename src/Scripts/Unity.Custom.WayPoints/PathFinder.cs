/*
 * Runs an A*-style waypoint search spread over repeated Update calls. StartSearch seeds the open
 * list with a one-node path. Each Update sorts the open paths, removes the cheapest, and then
 * either finishes at the target or extends that path by each linked waypoint. PathFound with a
 * null ThePath means the open list ran out without reaching the target.
 */
using System.Collections.Generic;
using System.Linq;
using Unity.Custom.General;
using UnityEngine;

namespace Unity.Custom.WayPoints
{
	public class PathFinder 
	{
		public WayPoint TargetWayPoint;
        /// <summary>
        /// Waypoints here are never added to a path, though they can still enter the closed list.
        /// </summary>
        public List<WayPoint> ExceptionList;

        float time;
		bool pathFound;
        bool useCloseList;

		Path thePath;
		List<Path> openList;
		List<WayPoint> closeList;


		public PathFinder()
		{
			openList = new List<Path>();
			closeList = new List<WayPoint>();
            ExceptionList = new List<WayPoint>();
			pathFound = false;
            useCloseList = true;
			time = 0;
		}

        public float TimeTaken
        {
            get
            {
                return time;
            }
        }

        public bool PathFound
        {
            get
            {
                return pathFound;
            }
            set
            {
                pathFound = value;
            }
        }

        public bool UseCloseList
        {
            get
            {
                return useCloseList;
            }
            set
            {
                useCloseList = value;
            }
        }

        public Path ThePath
        {
            get
            {
                return thePath;
            }
            set
            {
                thePath = value;
            }
        }

        public int CloseListLength
        {
            get
            {
                return closeList.Count;
            }
        }

        /// <summary>
        /// Treats each waypoint's x and y as ground x and z and takes the larger axis gap,
        /// truncated to int: (0, 0) to (3, 7) costs 7.
        /// </summary>
        public static int CalculateCost(WayPoint start, WayPoint finish)
        {
            return (int)Helper.GetDistance (new Vector3(start.CurrentWayPoint().x, 0, start.CurrentWayPoint().y),
				new Vector3(finish.CurrentWayPoint().x, 0, finish.CurrentWayPoint().y));
        }

        public void StartSearch(WayPoint start, WayPoint target)
        {
            openList = new List<Path>();
            closeList = new List<WayPoint>();
            pathFound = false;
            TargetWayPoint = target;
            openList.Add(new Path(start, target));
            time = 0;
        }

        private bool IsInExceptionList(WayPoint w)
        {
            return ExceptionList.Contains(w);
        }

		public void Update()
		{
            if (!pathFound)
            {
                // Seconds of searching are added up until a result, whether a path or none, has
                // been set.
                time += Time.deltaTime;
            }
			if (openList.Count > 0)
			{
				// Sorting the whole list on each call brings the lowest estimated total to the
				// front.
				openList.Sort ();
				Path cheapestPath = openList.First();

				openList.Remove(cheapestPath);
                    if (cheapestPath.WayPoints.Last() == TargetWayPoint)
				    {
					    pathFound = true;
					    thePath = cheapestPath;
				    }
				    else
				    {
					    foreach (WayPoint node in cheapestPath.WayPoints.Last().WayPointsList)
					    {
						    // With the closed list, a waypoint is closed the first time it is seen
						    // as a neighbour, even if excepted, so no later path can reach it; the
						    // start node is never closed.
						    if(useCloseList)
                            {
    							if (!closeList.Contains(node))
                                {
                                    if (!IsInExceptionList(node))
                                    {
    	    							openList.Add(new Path(cheapestPath, node));
                                    }
	    							closeList.Add(node);
                                }
                            }
                            else
                            {
                                // Without the closed list, waypoints already seen are added again,
                                // so routes can revisit nodes.
                                if (!IsInExceptionList(node))
                                {
                                    openList.Add(new Path(cheapestPath, node));
                                }
                            }
					    }
				    }
			}
			else
			{
				pathFound = true;
				thePath = null;
			}
		}
	}
}
