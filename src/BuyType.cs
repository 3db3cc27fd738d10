/// <summary>
/// Which purchase is pending: none, a slot purchase, or a slot upgrade.
/// </summary>
public enum BuyType {
	None,
	SlotBuy,
	SlotUpgrade
}
