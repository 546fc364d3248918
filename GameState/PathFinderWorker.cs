/*
 * Runs A* path searches for units on a background thread. Init copies the level into the AStar
 * grid and gives each cell a surface factor and a free, busy or unit type. AddJobs turns each
 * unit's pending Target into a Job and clears the target. ProcessJobs starts a thread that runs
 * work over the job list, and once Ready is true, Commit hands each result to its unit and empties
 * the list. The list is shared between threads, and a List changed while work iterates it throws,
 * so AddJobs and Commit must not overlap a running worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PathFinder;
using RTSGameParameter;
using Utilities;

namespace GameState
{
    #region PathFinderWorker - berechnet Pfade in einem eigenen Thread

    /// <summary>
    /// PathFinderWorker berechnet die Pfade der Einheiten in einem eigenen Thread
    /// </summary>
    public class PathFinderWorker
    {
        #region Thread Descriptions and Functions
        private Thread thread;
        private PathFinder.AStar aStar;

        public PathFinder.AStar AStar
        {
            get { return aStar; }
        }

        public PathFinderWorker()
        {
            // The thread built here is never started. Ready therefore reports true before the
            // first ProcessJobs.
            ThreadStart threadDelegate = work;
            thread = new Thread(threadDelegate);
        }

        #region Init

        public void Init(Level level)
        {
            // The AStar grid takes the same dimensions as the level's playground.
            aStar = new AStar(level.Playground.XSize, level.Playground.YSize);

            level.ApplyOnAllFields(
                new Level.FieldAction(
                    (int x, int y, Field f) =>
                    {
                        // Every cell gets a new PathFinder.Field first, so calling Init again
                        // replaces all earlier contents.
                        aStar.PlayGround[x, y] = new PathFinder.Field(new Position(x,y));
                        if (f.Type == Field.FieldType.Free)
                        {
                            aStar.PlayGround[x, y].Type = PathFinder.Field.FieldType.Free;
                            switch (f.Surface)
                            {
                                case FieldSurfaceType.Mud: aStar.PlayGround[x, y].Factor = 15; break;
                                case FieldSurfaceType.Sand: aStar.PlayGround[x, y].Factor = 5; break;
                                case FieldSurfaceType.Ruins: aStar.PlayGround[x, y].Factor = 3; break;
                                case FieldSurfaceType.NoGround: aStar.PlayGround[x, y].Factor = 1; break;
                                default: aStar.PlayGround[x, y].Factor = 2; break;
                            }
                        }
                        else
                        {
                            aStar.PlayGround[x, y].Type = PathFinder.Field.FieldType.Busy;
                        }
                        // A unit on the cell overrides Free or Busy, so occupied cells become Unit
                        // whatever their terrain.
                        if (f.Unit != null)
                        {
                            aStar.PlayGround[x, y].Type = PathFinder.Field.FieldType.Unit;
                        }
                    }));
        }

        #endregion Init

        #region AddJobs

        public void AddJobs(List<Unit> units)
        {
            foreach (var unit in units)
            {
                if (unit.Target != null)
                {
                    // Position is truncated to whole cells before the comparison. For example, a
                    // unit at (4.7, 2.1) with target (4, 2) gets no job.
                    int x = (int)unit.Position.X;
                    int y = (int)unit.Position.Y;
                    if (unit.Target.X != x || unit.Target.Y != y)
                    {
                        jobs.Add(new Job(unit.Position, unit.Target, unit));
                    }
                    // The target is consumed even when no job is made. TargetPath is cleared, so
                    // the unit has no path until Commit supplies one.
                    unit.Target = null;
                    unit.TargetPath = null;
                }
            }
        }

        #endregion AddJobs

        #region The Worker

        public void work()
        {
            foreach (var job in jobs)
            {
                // The first search is run with true. If it gives no path, or a path ending
                // anywhere but the goal, the search is repeated with false, and that second result
                // is kept even when it is null.
                var path = aStar.FindPath(job.Start, new Position(job.Goal.X, job.Goal.Y), true);
                if (path == null || path.Goal.X != job.Goal.X || path.Goal.Y != job.Goal.Y)
                {
                    path = aStar.FindPath(job.Start, job.Goal, false);
                }
                job.ResultPath = path;
            }
        }

        public void run(PathFinderWorker pathFinderWorker)
        {
            pathFinderWorker.work();
        }
        #endregion The Worker

        #region Process the Path finder

        public void ProcessJobs()
        {
            // With no jobs, no thread starts, and Ready keeps reporting on the previous thread.
            if (jobs.Count > 0)
            {
                ThreadStart threadDelegate = work;
                thread = new Thread(threadDelegate);
                thread.Start();    
            }
        }

        public bool Ready
        {
            // True whenever the last thread has finished or was never started.
            get { return !thread.IsAlive; }
        }

        public void Commit()
        {
            // A job whose search found nothing sets its unit's TargetPath to null.
            foreach (var job in jobs)
            {
                job.Commit();
            }
            // Clearing the list makes each result reach its unit only once. Units queued after
            // this need a new ProcessJobs.
            jobs.Clear();
        }

        #endregion Process the Path finder
        #endregion Thread

        #region PathFinder Job

        /// <summary>
        /// Pairs a unit with its start and goal cells. The worker thread writes ResultPath, and
        /// only Commit reads it.
        /// </summary>
        public class Job 
        {
            private Position start;
            private Position goal;
            private PathFinder.Path resultPath;
            private Unit unit;

            public Position Start
            {
                get { return start; }
            }

            public Position Goal
            {
                get { return goal; }
            }

            public PathFinder.Path ResultPath
            {
                set { resultPath = value; }
            }

            public void Commit()
            {
                unit.TargetPath = resultPath;
            }
            
            public Job(Position start, Position goal, Unit unit)
            {
                this.start = start;
                this.goal = goal;
                this.unit = unit;
            }
        }

        #endregion PathFinder Job

        /// <summary>
        /// volatile covers only the reference. The worker thread and the game thread use this one
        /// list object.
        /// </summary>
        private volatile List<Job> jobs = new List<Job>();
    }
    
    #endregion PathFinderWorker
}
