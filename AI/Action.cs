/*
 * Holds one queued AI input step: its kind, whichever payload that kind uses (cursor position,
 * group number or building type), and a wait time paired with a waited time. ToString prints only
 * the payload that matches the kind.
 */
using System;
using RTSGameParameter;
namespace AI
{
    public class Action
    {
        public ActionType type;
        public float x, y;
        public int targetGroup;
        public RTSGameParameter.EntityType targetBuilding;
        public float waitTime;
        /// <summary>
        /// Every ActionQueue enqueue method sets this to 0.
        /// </summary>
        public float waitedTime;
        public override string ToString()
        {
            string s = type.ToString();
            switch (type)
            {
                case ActionType.MoveCursor:
                    s = s + " to [x: " + x + ", y:" + y + "]";
                    break;
                case ActionType.ChangeGroup:
                    s = s + ", group number: " + targetGroup;
                    break;
                case ActionType.Wait:
                    s = s + " for " + waitTime + " ms";
                    break;
                case ActionType.ChangeBuilding:
                    s = s + ", target: " + targetBuilding;
                    break;
                // Kinds without a payload, such as Build or SetTarget, print only the type name.
                default:
                    break;
            }
            return s;
        }
    }
}
