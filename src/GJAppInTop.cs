/// <summary>
/// Holds a private static app id string; Init and the constructor do nothing.
/// </summary>
public class GJAppInTop {

    public GJAppInTop() { }

    public static void Init() {
    }

    private static string id = "YOUR_APPINTOP_APP_ID";
}
