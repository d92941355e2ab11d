/// <summary>
/// The iso map engine; StatsTextField shows how many objects it holds.
/// </summary>
public class GJIsoEngine {

	public static int stats_objects = 0;
}
