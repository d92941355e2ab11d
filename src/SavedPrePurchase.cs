/// <summary>
/// The record of a purchase made before its order came back from the store; SavedPurchase attaches
/// it to that order.
/// </summary>
[System.Serializable]
public class SavedPrePurchase
{
}
