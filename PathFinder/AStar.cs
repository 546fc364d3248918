/*
 * Finds a path across a grid of Field cells with an A*-style search. FindPath increments
 * sequenceNumber so that cells stamped by earlier searches count as unvisited without resetting
 * the grid. It then repeatedly expands the cheapest queued cell: expandField enters the clamped
 * 3x3 neighbourhood, and enterField computes costs and pushes cells into the priority queue. If
 * the goal is never reached, the explored cell with the smallest straight-line distance to the
 * goal becomes the target. The constructor only allocates the array, so every cell must be given a
 * Field before searching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utilities;
using Microsoft.Xna.Framework;

namespace PathFinder
{
	public class AStar
	{
		private int xSize;
		public int XSize
		{
			get {return xSize;}
		}

		private int ySize;
		public int YSize
		{ 
			get {return ySize; }
		}

		private Field[,] playGround;
		public Field[,] PlayGround
		{
			get { return playGround; }
		}

		/// <summary>
		/// Ordered by Field.Cost; it is cleared at the start of each search, and an empty queue
		/// ends the search.
		/// </summary>
		private PriorityQueue priorityQueue = new PriorityQueue();
		private int sequenceNumber;
		private bool unitsBlocking;

		/// <summary>
		/// Distance moved per iteration in GetNearestFreeField, in grid cells.
		/// </summary>
		private float stepSize = 0.5f;

		public AStar(int xSize, int ySize) {
			this.xSize = xSize;
			this.ySize = ySize;

			playGround = new Field[this.xSize, this.ySize];
		}


		public float distance(Position p1, Position p2) {
            float distX = p2.X - p1.X;
            float distY = p2.Y - p1.Y;
            return (float)Math.Sqrt((distX * distX) + (distY * distY));

		}

		public float calculateScore(float pathCost, Position currentPosition, Position nextPosition) {
			return pathCost;
		}
		
		
		private void enterField(Position position, Field parent, Position goal) {
			Field field = playGround[position.X, position.Y];
			
			float pathCost = 0;
			if (parent != null) {
				// The step cost is the straight-line distance scaled by the mean of both factors:
				// a diagonal step between factors 1.0 and 1.3 adds 1.15 × 1.414 ≈ 1.63.
				pathCost = parent.PathCost + (0.5f * parent.Factor + 0.5f * field.Factor) * distance(position, parent.Position);
			}
			// The cell was already reached in this search, including cells already popped, so it
			// is only updated when this route is cheaper.
			if (field.SequenceNumber == sequenceNumber) {
				if (pathCost < field.PathCost) {
					// Removal must happen before PathCost changes, because the queue finds the
					// cell by its current Cost.
					priorityQueue.Remove(field);
					
					field.PathCost = pathCost;
					field.Parent = parent;
					
					priorityQueue.Add(field);
				}
			} else {
				field.SequenceNumber = sequenceNumber;
				field.PathCost = pathCost;
				// The heuristic is set only on first entry, because the goal stays fixed for the
				// whole search.
				field.HeuristicEstimated = distance(field.Position, goal);
				field.Parent = parent;
				
				priorityQueue.Add(field);
			}
		}
		
		private void expandField(Field field, Position goal) {
			int minX = field.Position.X - 1;
			int maxX = field.Position.X + 1;
			int minY = field.Position.Y - 1;
			int maxY = field.Position.Y + 1;
			
			if (minX < 0) {
				minX = 0;
			}
			if (minY < 0) {
				minY = 0;
			}
			if (maxX >= xSize) {
				maxX = xSize-1;
			}
			if (maxY >= ySize) {
				maxY = ySize-1;
			}
			
			// The range includes the centre cell itself, which adds zero distance and so never
			// lowers its cost.
			for (int i = minY; i <= maxY; i++) {
				for (int j = minX; j <= maxX; j++) {
					if (field.Type == Field.FieldType.Free ||
					    ((unitsBlocking == false) && (field.Type == Field.FieldType.Unit))) {
						enterField(new Position(j, i), field, goal);
					}
				}
			}
		}

		public Vector2 GetNearestFreeField(Vector2 startPos, Vector2 endPos)
		{
            // Coordinates are truncated to ints to index the grid.
            if (playGround[(int)endPos.X, (int)endPos.Y].Type == Field.FieldType.Free)
                return endPos;

            Vector2 dif = startPos - endPos;

            if (dif.Length() < stepSize)
            {
                return startPos;
            }

            Vector2 resultEndPos = endPos;          

			Vector2 dir = startPos - endPos;
			dir.Normalize();

            Vector2 newdif;

			// Walks from endPos toward startPos in stepSize increments until a Free cell is found.
			// If it comes within stepSize of startPos, it gives up and returns startPos; for
			// example, start (0,0) and end (3,0) test x = 3, 2.5, 2 and so on.
			while(PlayGround[(int)resultEndPos.X, (int)resultEndPos.Y].Type != Field.FieldType.Free)
			{
				resultEndPos += dir * stepSize;

                newdif = resultEndPos - startPos;

                if (newdif.Length() < stepSize)
                {
                    resultEndPos = startPos;
                    break;
                }
			}

			return resultEndPos;
		}
		
		public Path FindPath(Position start, Position goal, bool unitsBlocking) {
			sequenceNumber++;
			// expandField reads this field when deciding whether Unit cells can be entered.
			this.unitsBlocking = unitsBlocking;
			
			priorityQueue.Clear();
			enterField(start, null, goal);
			
			Field current = playGround[start.X, start.Y];
			Field startField = current;
			
			/*
			 * Temporarily clear start so that path calculation won't be aborted
			 * immediately.
			 */			
			Field.FieldType startType = startField.Type;
			// expandField only expands cells whose type allows it, so without this an occupied
			// start would never be expanded.
			startField.Type = Field.FieldType.Free;
			
			// The loop stops when the goal is popped, or when Pop returns null because the queue
			// is empty.
			while (current != null && (current.Position.X != goal.X || current.Position.Y != goal.Y)) {
				expandField(current, goal); 
				current = priorityQueue.Pop();
			}

			/*
			 * Restore original contents of start position
			 */			
			startField.Type = startType;
			
			/*
			 * If no path to the goal was found, traverse the explored nodes until the
			 * in terms of heuristics nearest node to the goal is reached.
			 */			
			if (playGround[goal.X, goal.Y].SequenceNumber != sequenceNumber) {
				// Starting from the start's own heuristic, only an explored cell strictly closer
				// to the goal replaces it; if none exists, goal stays equal to start and null is
				// returned.
				float minimum_distance = playGround[start.X, start.Y].HeuristicEstimated;
				
				for (int i = 0; i < YSize; i++) {
					for (int j = 0; j < XSize; j++) {
						if ((playGround[j, i].SequenceNumber == sequenceNumber) &&
						    (playGround[j, i].HeuristicEstimated < minimum_distance)) {
							goal.X = j;
							goal.Y = i;
							minimum_distance = playGround[j, i].HeuristicEstimated;
						}
					}
				}
				
				if (goal == start) {
					return null;
				}
			}
			
			/*
			 * Assemble final path
			 */ 
			current = playGround[goal.X, goal.Y];
			// The path is built from the goal back to the start through Parent links.
			Path path = new Path(goal);
			while (current != null) {
				path.WayPoints.Add(current.Position);
				// Each cell used by a path costs more in later searches, which spreads repeated
				// paths apart.
				current.Factor = current.Factor + 0.15f;
				current = current.Parent;
			}
			
			// After reversal, index 0 is the start and the last entry is the goal.
			path.WayPoints.Reverse();
			
			return path;
		}
	}
}
