/*
 * A purchasable farm slot. Its price scales with its index, its icon is refreshed every frame from
 * its purchase state and level, and a click sends the player through GameUIController to either
 * the buy dialog or the seed menu.
 */
using UnityEngine;

	public class FarmSlot : MonoBehaviour
	{
		public int buyPrice = 300;
		public int index;
		public int level;
		public bool isAvailable;
		public bool isPurchased;

		private UISprite icon;
		
		void Awake ()
		{
			icon = GetComponentInChildren<UISprite>();
			// The price grows fivefold per index: 300 at index 0, 1500 at 1 and 7500 at 2.
			buyPrice *= (int)Mathf.Pow(5f, index);
		}

		void Start ()
		{

		}

		void Update ()
		{
			ChangeIcon();
		}

		public void Upgrade() {
			level++;
		}

		public void Buy() {
			if (isAvailable && !isPurchased && GameController.Instance.CanBuySomething(buyPrice)) {
				isPurchased = true;
				GameController.Instance.currentCash -= buyPrice;
				GameUIController.Instance.UnlockNextFarmSlot();
			}
		}

		private void ChangeIcon() {
			if (isPurchased) {
				// Level 2, for example, gives the sprite name a2_plant.
				icon.spriteName = "a" + level + "_plant";
			} else if (isAvailable && !isPurchased) {
				icon.spriteName = SpriteName.lock_on.ToString();
			} else if (!isAvailable && !isPurchased) {
				icon.spriteName = SpriteName.lock_off.ToString();
			}
		}

		void OnClick() {
			// The slot is selected first so that ConfirmBuy and UpdateSeed act on it. CloseBuyMenu
			// resets the mode to None, so ShowBuyDialog then chooses SlotBuy.
			GameUIController.Instance.SetFarmSlot(this);
			if (isAvailable && !isPurchased) {
				GameUIController.Instance.CloseBuyMenu();
				GameUIController.Instance.ShowBuyDialog(buyPrice);
			} else if (isPurchased) {
				GameUIController.Instance.ShowBuyMenu();
			}
		}
}
