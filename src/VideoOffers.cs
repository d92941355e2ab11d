/// <summary>
/// What the last rewarded video paid; set by the video offer system.
/// </summary>
public class VideoOffers
{
	public static int amount = 0;
}
