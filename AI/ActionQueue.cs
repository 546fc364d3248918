/*
 * Builds and holds a first-in, first-out list of Action steps. Each Enqueue method creates an
 * Action of one kind, fills in its payload, takes its delay from GetTimeFor and zeroes its waited
 * time. EnqueueWait is the exception, because it uses the caller's duration as the delay.
 * Consumers drain the list by checking AreThereActions, reading FirstAction, then calling
 * RemoveFirstAction. ToString summarises the queued kinds in order.
 */
using System;
using System.Collections.Generic;
using RTSGameParameter;

namespace AI
{
    public class ActionQueue
    {
        private Queue<Action> actionQueue;
        public int QueueCount
        {
            get { return actionQueue.Count; }
        }

        public bool AreThereActions
        {
            get { return actionQueue.Count > 0; }
        }

        /// <summary>
        /// Queue.Peek throws InvalidOperationException on an empty queue, so check AreThereActions
        /// first.
        /// </summary>
        public Action FirstAction
        {
            get { return actionQueue.Peek(); }
        }

        public void RemoveFirstAction()
        {
            // Like FirstAction, Dequeue throws on an empty queue.
            actionQueue.Dequeue();
        }

        public ActionQueue()
        {
            actionQueue = new Queue<Action>();
        }

        /// <summary>
        /// Returns the delay in milliseconds to wait for an action of the given type.
        /// </summary>
        private float GetTimeFor(ActionType type)
        {
            float time;
            // Kinds with no case of their own, such as ChangeGroup, SetTarget and SacrificeEntity,
            // fall through to the 300 ms default. For example, ChangeBuilding gets 1000 ms and
            // Build gets 30 ms.
            switch (type)
            {
                case ActionType.ChangeBuilding:
                    time = 1000;
                    break;
                case ActionType.Build:
                    time = 30;
                    break;
                case ActionType.BuildMode:
                    time = 300;
                    break;
                case ActionType.MoveCursor:
                case ActionType.ArmyMode:
                case ActionType.Wait:
                    // Wait also maps to 0 here, but EnqueueWait never calls this method.
                    time = 0;
                    break;
                default:
                    time = 300;
                    break;
            }
            return time;
        }

        /// <summary>
        /// The coordinates are stored as given, with no range check.
        /// </summary>
        public void EnqueueMoveCursor(float x, float y)
        {
            Action action = new Action();
            action.type = ActionType.MoveCursor;
            action.x = x;
            action.y = y;
            action.waitTime = GetTimeFor(ActionType.MoveCursor);
            action.waitedTime = 0;
            actionQueue.Enqueue(action);
        }

        public void EnqueueChangeGroup(int group)
        {
            Action action = new Action();
            action.type = ActionType.ChangeGroup;
            action.targetGroup = group;
            action.waitTime = GetTimeFor(ActionType.ChangeGroup);
            action.waitedTime = 0;
            actionQueue.Enqueue(action);
        }

        public void EnqueueSetTarget()
        {
            Action action = new Action();
            action.type = ActionType.SetTarget;
            action.waitTime = GetTimeFor(ActionType.SetTarget);
            action.waitedTime = 0;
            actionQueue.Enqueue(action);
        }

        public void EnqueueBuild()
        {
            Action action = new Action();
            action.type = ActionType.Build;
            action.waitTime = GetTimeFor(ActionType.Build);
            action.waitedTime = 0;
            actionQueue.Enqueue(action);
        }

        public void EnqueueBuildMode()
        {
            Action action = new Action();
            action.type = ActionType.BuildMode;
            action.waitTime = GetTimeFor(ActionType.BuildMode);
            action.waitedTime = 0;
            actionQueue.Enqueue(action);
        }

        public void EnqueueArmyMode()
        {
            Action action = new Action();
            action.type = ActionType.ArmyMode;
            action.waitTime = GetTimeFor(ActionType.ArmyMode);
            action.waitedTime = 0;
            actionQueue.Enqueue(action);
        }

        public void EnqueueChangeBuilding(EntityType building)
        {
            Action action = new Action();
            action.type = ActionType.ChangeBuilding;
            // Only this method sets targetBuilding, so other kinds keep the enum's default value.
            action.targetBuilding = building;
            action.waitTime = GetTimeFor(ActionType.ChangeBuilding);
            action.waitedTime = 0;
            actionQueue.Enqueue(action);
        }

        public void EnqueueSacrificeEntity()
        {
            Action action = new Action();
            action.type = ActionType.SacrificeEntity;
            action.waitTime = GetTimeFor(ActionType.SacrificeEntity);
            action.waitedTime = 0;
            actionQueue.Enqueue(action);
        }

        public void EnqueueWait(float millis)
        {
            Action action = new Action();
            action.type = ActionType.Wait;
            // The caller's duration is used directly, so EnqueueWait(500) queues a 500 ms pause.
            // Zero or negative values are stored unchanged.
            action.waitTime = millis;
            action.waitedTime = 0;
            actionQueue.Enqueue(action);
        }

        public override string ToString()
        {
            // For example, MoveCursor, Build and Wait in the queue give "3 actions queued:
            // MoveCursor, Build, Wait", while an empty queue gives "0 actions queued: no actions".
            int actions = this.actionQueue.Count;
            String s = actions + " actions queued: ";
            if (actions > 0)
            {
                var e = actionQueue.GetEnumerator();
                //The first item is written outside the loop, so that
                //commas appear only between the action types.
                if (actions > 0 && e.MoveNext())
                {
                    s += e.Current.type;
                }

                // This resumes from the same enumerator after the first item, so each later type
                // gets a leading comma.
                while (e.MoveNext())
                {
                    s += (", " + e.Current.type);
                }
            }
            else
            {
                s += "no actions";
            }
            return s;
        }
    }
}
