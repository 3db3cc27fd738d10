/*
 * A tap selects the seed and, if it is available and unbought, opens the buy dialog. Buy checks
 * those flags and the cash again, charges the price and upgrades the given slot.
 */
using UnityEngine;

	public class Seed : MonoBehaviour
	{
		public int buyPrice;
		public bool isAvailable;
		public bool isPurchased;

		public void Buy(FarmSlot slot) {
			if (isAvailable && !isPurchased && GameController.Instance.CanBuySomething(buyPrice)) {
				isPurchased = true;
				GameController.Instance.currentCash -= buyPrice;
				slot.Upgrade();
			}
		}

		void OnClick() {
			GameUIController.Instance.SetSelectedSeed(this);
			if (isAvailable && !isPurchased) {
				GameUIController.Instance.ShowBuyDialog(buyPrice);
			}
		}
}
