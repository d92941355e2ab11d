/// <summary>
/// An object on the screen engine's map; GJScreenEngine only passes it to its overrides.
/// </summary>
[System.Serializable]
public class GJGameObject {
}
