using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using PathFinder;
using Utilities;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// Class whihc handle the job executing wise
    /// </summary>
    public class PathFinderWorkerQueue
    {
        /// <summary>
        /// Class which wrap the pathfinder to work more easily
        /// </summary>
        public class Job
        {
            /// <summary>
            /// The start, goal and unit are fixed at construction. The worker thread reads only the
            /// start and goal, and writes only the result path.
            /// </summary>
            Position start;
            Position goal;
            //Path job
            PathFinder.Path resultPath;
            //Specific job for an unit which require a path
            Unit unit;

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
            /// <summary>
            /// Commit the results, ie. hand the found path over to the unit
            /// </summary>
            public void Commit()
            {
                // This hands the path to the unit. Call it only from Commit on the queue, so the
                // unit is never touched from the worker thread.
                this.unit.TargetPath = resultPath;
            }
            /// <summary>
            /// Create a Job for exactly one unit
            /// </summary>
            /// <param name="start"></param>
            /// <param name="goal"></param>
            /// <param name="unit"></param>
            public Job(Position start, Position goal, Unit unit)
            {
                this.start = start;
                this.goal = goal;
                this.unit = unit;
            }           
        }
        //The job which have to be processed
        volatile Queue jobs = new Queue();
        //The result we get back
        volatile Queue doneJobs = new Queue();
        //The working thread
        Thread thread;
        //The father of the evil
        AStar aStar;

        public AStar AStar
        {
            get { return aStar; }
        }
        /// <summary>
        /// Init the worker
        /// </summary>
        /// <param name="level"></param>
        public void Init(Level level)
        {
            // The search grid takes the playground size, so each field maps to the cell with the
            // same x and y.
            aStar = new AStar(level.Playground.XSize, level.Playground.YSize);
            level.ApplyOnAllFields(delegate(int x, int y, Field f)
            {
                aStar.PlayGround[x, y] = new PathFinder.Field(new Utilities.Position(x, y));
                if (f.Type == Field.FieldType.Free)
                {
                    aStar.PlayGround[x, y].Type = PathFinder.Field.FieldType.Free;
                    // These factors are move costs. A street costs 1, grass 3, a hill 5 and a
                    // mountain 15, and any other surface costs 2. Crossing one mountain costs as
                    // much as fifteen street fields.
                    switch (f.Surface)
                    {
                        case (FieldSurfaceType.NoGround):
                            aStar.PlayGround[x, y].Factor = 3f;
                            break;
                        case (FieldSurfaceType.Sand):
                            aStar.PlayGround[x, y].Factor = 5f;
                            break;
                        case (FieldSurfaceType.Resource):
                            aStar.PlayGround[x, y].Factor = 15f;
                            break;
                        case (FieldSurfaceType.Street):
                            aStar.PlayGround[x, y].Factor = 1f;
                            break;
                        default:
                            aStar.PlayGround[x, y].Factor = 2f;
                            break;
                    }
                }
                else
                {
                    aStar.PlayGround[x, y].Type = PathFinder.Field.FieldType.Busy;
                }

                // An occupied field is set to Block after its type is chosen, so a unit overrides
                // grass or rock. The grid is filled only in Init, so this is a snapshot of unit
                // positions at that time.
                if (f.Unit != null)
                {
                    aStar.PlayGround[x, y].Type = PathFinder.Field.FieldType.Unit;
                }
             
            });

        }
        /// <summary>
        /// Generate and add a job for a list of unit
        /// </summary>
        /// <param name="units"></param>
        public void AddJobs(List<Unit> units)
        {
            foreach (Unit u in units)
            {
                if (u.Target != null)
                {
                    // The position is cut to whole fields. A unit already standing on its target
                    // field gets no job.
                    int xPosInt = (int)u.Position.X;
                    int yPosInt = (int)u.Position.Y;
                    if (u.Target.X != xPosInt || u.Target.Y != yPosInt)
                    {
                        // The synchronized wrapper is used because work() dequeues from this queue
                        // on the worker thread.
                        Queue.Synchronized(jobs).Enqueue(new Job(u.Position, u.Target, u));                       
                    }

                    // Target and TargetPath are cleared for every unit that had a target, even
                    // when no job was queued. The old path is dropped until Commit hands over the
                    // new one.
                    u.Target = null;
                    u.TargetPath = null;
                    
                }
            }
        }
        /// <summary>
        /// Work all the current inside the job queue
        /// </summary>
        public void work()
        {
            //works the jobs
            Queue jobQueue = Queue.Synchronized(jobs);
            Queue doneQueue = Queue.Synchronized(doneJobs);
            while (jobQueue.Count > 0)
            {
                Job curJob = (Job)jobQueue.Dequeue();
                // The first search runs with the flag set to true. If that gives no path, or a
                // path that ends off the goal field, the search runs again with false. The unit
                // may still receive null when neither search finds a path.
                PathFinder.Path result = aStar.FindPath(curJob.Start, new Position(curJob.Goal.X, curJob.Goal.Y), true);
                if (result == null || result.Goal.X != curJob.Goal.X || result.Goal.Y != curJob.Goal.Y )
                {
                    result = aStar.FindPath(curJob.Start, curJob.Goal, false);
                }
                curJob.ResultPath = result;
                // A job goes to the done queue only after its result is set. Commit therefore
                // never sees a job that is half finished.
                doneQueue.Enqueue(curJob);
            }
           
        }

        public PathFinderWorkerQueue()
        {
            ThreadStart threadDelegate = new ThreadStart(work);
            // This thread is created but never started. Its only use is to make Ready true before
            // the first ProcessJobs call.
            thread = new Thread(threadDelegate); 
        }
        public void run(PathFinderWorkerQueue pathFinderWorkerQueue)
        {
            pathFinderWorkerQueue.work();
        }
        /// <summary>
        /// Process all jobs inside the queue
        /// </summary>
        public void ProcessJobs()
        {
            // A new thread is started on each call that finds jobs waiting. Callers should check
            // Ready first, or two threads could dequeue from the same queue and use the same AStar
            // at once.
            if (jobs.Count > 0)
            {
                //Start the working thread
                 ThreadStart threadDelegate = new ThreadStart(work);             
                thread = new Thread(threadDelegate);
                thread.Start();
            }
        }

        /// <summary>
        /// Tell us if the thread is ready
        /// </summary>
        public bool Ready
        {
            // Ready is true once the worker thread has finished, or when no thread has been
            // started yet.
            get {return !thread.IsAlive; }

        }

        /// <summary>
        /// Commit is the call for the others to complete the tasks
        /// </summary>
        public void Commit()
        {
            // We had to do a commit
            Queue doneQueue = Queue.Synchronized(doneJobs);
            // This runs on the calling thread and applies each finished path to its unit. Jobs the
            // worker is still finishing wait for a later Commit; the lock keeps the worker from
            // adding one between the loop and Clear.
            lock (doneQueue.SyncRoot)
            {
                while (doneQueue.Count > 0)
                {
                    Job curJob = (Job)doneQueue.Dequeue();
                    curJob.Commit();
                }
                doneQueue.Clear();
            }

        }
    }
}
