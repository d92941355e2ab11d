/// <summary>
/// A set of game resources given as a bonus; DailyBonusData only keeps and hands them out.
/// </summary>
[System.Serializable]
public class GameRes {
}
