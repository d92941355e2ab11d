/// <summary>
/// One entry of a SubUniversalDrop; the drop only holds the list.
/// </summary>
[System.Serializable]
public class UniversalDropItem {
}
