/// <summary>
/// The track's waypoints that the AI cars follow.
/// </summary>
public class RCCAIWaypointsContainer : WaypointsHelperContainer
{
}
