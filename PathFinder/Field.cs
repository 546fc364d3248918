/*
 * Holds the per-cell search state for AStar. PathCost, HeuristicEstimated and Parent belong to the
 * current search only when SequenceNumber equals the search's counter. Type decides whether the
 * cell can be expanded, and Factor scales the cost of steps into and out of it.
 */
using System;
using Utilities;

namespace PathFinder
{
	public class Field
	{
		public enum FieldType {Unit, Free, Busy};
		
		private FieldType fieldType = FieldType.Free;
		public FieldType Type 
		{
			get {return fieldType;}
			set {fieldType = value;}
		}

		private int sequenceNumber;
		
		public int SequenceNumber
		{
			get { return sequenceNumber; }
			set { sequenceNumber = value; }
		}
		private Field parent;
		public Field Parent
		{
			get { return parent; }
			set { parent = value; }
		}
		private float pathCost;
		public float PathCost
		{
			get { return pathCost; }
			set { pathCost = value; }
		}

		private float heuristicEstimated;
		public float HeuristicEstimated
		{
			get { return heuristicEstimated; }
			set { heuristicEstimated = value; }
		}

		
		/// <summary>
		/// This is the priority-queue key: the cost so far plus the straight-line estimate to the
		/// goal.
		/// </summary>
		public float Cost
		{
			get { return (pathCost + heuristicEstimated); }
		}

		private Position position;
		public Position Position
		{
			get { return position; }
			set { position = value; }
		}
		
		/// <summary>
		/// Starts at 1.0 and grows by 0.15 each time the cell lies on a returned path.
		/// </summary>
		private float factor = 1.0f;
		public float Factor
		{
			get { return factor; }
			set { factor = value; }
		}

		public Field(Position position) {
			this.position = position;
		}
	}
}
