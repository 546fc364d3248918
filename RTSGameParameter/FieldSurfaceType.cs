/*
 * Names the six ground kinds that GameParameter uses to choose speed and build-time factors.
 */
namespace RTSGameParameter
{
    public enum FieldSurfaceType { NoGround, Street, Mud, Sand, Ruins, Resource }
}
