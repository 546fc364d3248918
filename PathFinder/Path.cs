/*
 * Stores the waypoints that FindPath returns, ordered from start to goal, together with a cursor
 * (Index) that callers advance. Goal is the target actually reached, which may be the nearest
 * explored cell rather than the one requested.
 */
using System;
using System.Collections.Generic;
using Utilities;

namespace PathFinder
{
	public class Path
	{

		private List<Position> positions = new List<Position>();
		public List<Position> WayPoints 
		{
			get {return positions;}
		}

		private int index;
		public int Index
		{
			get { return index; }
			set { index = value; }
		}
		

		private Position goal;
		public Position Goal
		{
			get { return goal; }
		}

		public Path(Position goal) {
			this.goal = goal;
		}

		public Position CurrentWayPoint
		{
			// List indexing throws if Index is outside WayPoints.
			get { return positions[index]; }
		}
	}
}
