using System;

namespace GameState
{
    /// <summary>
    /// This class distributes events to a subscribed listener.
    /// </summary>
    public class EventDispatcher
    {

        //----------------------------------------------------------------------
        // The following is a custom Event Delegate for a Unit Listener, Which
        // defines the types of functions that can be subscribed.  Functions 
        // must return void and have the same parameters.
        // The following is a declaration for the Event objects that use this 
        // UnitDelegate.

        // to emit our own event, we have to create a method for it, and create two triggers, for when 
        // they are created and when the are destroyed 
        // then we can fire our own event 
        //----------------------------------------------------------------------
        //Unit events
        private UnitDelegate unitCreatedEvent;
        private UnitDelegate unitDestroyedEvent;

        /// <summary>
        /// The events use explicit add and remove accessors over private delegate fields. Only the
        /// emit methods below can fire them.
        /// </summary>
        public event UnitDelegate UnitCreatedEvent
        {
            
            add { unitCreatedEvent += value; }
            remove {unitCreatedEvent -= value; }

        }
        public event UnitDelegate UnitDestroyedEvent
        {
            add { unitDestroyedEvent += value; }
            remove { unitDestroyedEvent -= value; }
        }
        
        //Building event
        private BuildingDelegate buildingCreatedEvent;
        private BuildingDelegate buildingDestroyedEvent;

        public event BuildingDelegate BuildingCreatedEvent
        {
            add { buildingCreatedEvent += value; }
            remove { buildingCreatedEvent -=value; }
        }
        public event BuildingDelegate BuildingDestroyedEvent
        {
            add { buildingDestroyedEvent += value; }
            remove { buildingDestroyedEvent -= value; }
        }





        //----------------------------------------------------------------------


        //----------------------------------------------------------------------
        //Emit event for unit
        public void UnitCreated(Unit unit)
        {
            // Each emit method checks for null first, because a delegate field with no subscribers
            // is null and invoking it would throw. A handler that throws passes the exception to
            // the caller of the emit method, and later handlers in the chain are skipped.
            if (unitCreatedEvent != null)
            {
                unitCreatedEvent(unit);
            }
        }
        public void UnitDestroyed(Unit unit)
        {
            if (unitDestroyedEvent != null)
            {
                unitDestroyedEvent(unit);
            }
        }
        //Emit event for building
        public void BuildingCreated(Building building)
        {
            if (buildingCreatedEvent != null)
            {
                buildingCreatedEvent(building);
            }
        }
        public void BuildingDestroyed(Building building)
        {
            if (buildingDestroyedEvent != null)
            {
                buildingDestroyedEvent(building);
            }
        }
        //----------------------------------------------------------------------


        public EventDispatcher()
        {
        }





    }
}
