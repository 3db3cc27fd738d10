/*
 * Singleton that owns the in-game UI: cash and multiplier displays, floating score labels, the
 * farm slot and seed grids, and the buy flow. The private mode field links the steps of that flow.
 * A click on a slot sets the selection and opens the dialog or seed menu, and ConfirmBuy later
 * uses the mode to buy either the slot or a seed for it. It also swaps between the main menu and
 * the game menu.
 */
using System;
using System.Collections;
using UnityEngine;

	public class GameUIController : MonoBehaviour
	{
		public static GameUIController Instance;

		public UILabel cashLabel;
		public UISprite multiplierIcon;

		public GameObject buyDialogContainer;
		public UILabel buyPriceLabel;
		private BuyType mode = BuyType.None;

		public GameObject buyMenuContainer;

		public Transform scoreLabelsContainer;
		public GameObject scorePrefab;

		public GameObject farmSlotsContainer;
		public FarmSlot[] FarmSlots;
		public FarmSlot selectedFarmSlot;

		public GameObject seedsContainer;
		public Seed[] Seeds;
		public Seed selectedSeed;

		//GameMenu
		public GameObject gameMenu;

		//MainMenu
		public GameObject mainMenu;

		private bool isRedrawn = false;

		private GameController gc;

		public MenuType menuType;

		void Awake()
		{
			Instance = this;
		}
	
		
		void Start ()
		{
			gc = GameController.Instance;
			gc.gameStarted = false;
		}
		
		void Update () {
			// Runs once, shortly after load, to refresh the slot grid and size both grids to their
			// parent widgets.
			if (!isRedrawn && Time.timeSinceLevelLoad >  0.05f) {
				isRedrawn = true;
				RedrawFarmSlotsNow();
				CalculateWidth();
			}
		}
		
		public void UpdateCashLabel(int value) {
			cashLabel.text = value.ToString();
		}

		public void ShowScore(int value) {
			GameObject scoreLabel = Instantiate(scorePrefab, scorePrefab.transform.position, Quaternion.identity) as GameObject;
			scoreLabel.transform.parent = scoreLabelsContainer;
			// The scale is reset after parenting, and x is a random integer from -250 to 249.
			scoreLabel.transform.localScale = Vector3.one;
			scoreLabel.transform.localPosition = new Vector3(UnityEngine.Random.Range(-250, 250), 0.0f, 0.0f);
			scoreLabel.GetComponent<UILabel>().text = "+" + value;
		}

		public void SetMultiplier(string name) {
			// Null hides the icon. Any other value is used as the sprite name, such as x2.
			if (name == null) {
				multiplierIcon.enabled = false;
			} else {
				multiplierIcon.enabled = true;
				multiplierIcon.spriteName = name;
			}
		}

		public void UnlockNextFarmSlot() {
			// Unlocks the first locked slot in array order, at most one per call.
			foreach (FarmSlot slot in FarmSlots) {
				if (!slot.isAvailable) {
					slot.isAvailable = true;
					break;
				}
			}
		}

		public void ConfirmBuy() {
			if (mode == BuyType.SlotBuy) {
				selectedFarmSlot.Buy();
			} else if (mode == BuyType.SlotUpgrade) {
				selectedSeed.Buy(selectedFarmSlot);
			}
			CloseBuyDialog();
		}

		public void SetFarmSlot(FarmSlot fslot) {
			selectedFarmSlot = fslot;
		}

		public void SetSelectedSeed(Seed seed) {
			selectedSeed = seed;
		}
		
		public void ShowBuyDialog(int price) {
			buyPriceLabel.text = price.ToString();
			buyDialogContainer.SetActive(true);
			// A mode that is already set is kept. With the seed menu open (SlotUpgrade),
			// ConfirmBuy therefore buys a seed rather than a slot.
			if (mode == BuyType.None) {
				mode = BuyType.SlotBuy;
			}
		}
		
		public void CloseBuyDialog() {
			buyDialogContainer.SetActive(false);
		}

		public void ShowBuyMenu() {
			CloseBuyDialog();
			ClearSeeds();
			UpdateSeed();
			buyMenuContainer.SetActive(true);
			mode = BuyType.SlotUpgrade;
		}
		
		public void CloseBuyMenu() {
			buyMenuContainer.SetActive(false);
			CloseBuyDialog();
			mode = BuyType.None;
		}

		public void UpdateSeed() {
			// Marks the first level+1 seeds available and all but the last of them purchased. Slot
			// level 1, for example, gives seed 0 purchased, seed 1 available to buy, and the rest
			// locked. ClearSeeds must run first, because this method never clears isPurchased.
			int level = selectedFarmSlot.level + 1;
			foreach (Seed seed in Seeds) {
				if (level > 0) {
					seed.isAvailable = true;
					if (level - 1 != 0) {
						seed.isPurchased = true;
					}
					level--;
				} else {
					seed.isAvailable = false;
				}
			}
		}

		private void ClearSeeds() {
			foreach (Seed seed in Seeds) {
				seed.isAvailable = false;
				seed.isPurchased = false;
			}
		}

		public IEnumerator RedrawFarmSlots() {
			farmSlotsContainer.SetActive(false);
			// Re-enables the container in a later frame rather than in the same one.
			yield return new WaitForSeconds(0.001f);
			farmSlotsContainer.SetActive(true);
		}

		public void RedrawFarmSlotsNow() {
			farmSlotsContainer.SetActive(false);
			farmSlotsContainer.SetActive(true);
		}

		private void CalculateWidth() {
			int parentWidth = farmSlotsContainer.transform.parent.GetComponent<UIWidget>().width;
			UIGrid grid = farmSlotsContainer.GetComponent<UIGrid>();
			// Integer division: a parent 1000 wide gives slot cells 200 wide, and seed cells 250
			// wide.
			grid.cellWidth = parentWidth / 5;
			grid.Reposition();
			parentWidth = seedsContainer.transform.parent.GetComponent<UIWidget>().width;
			grid = seedsContainer.GetComponent<UIGrid>();
			grid.cellWidth = parentWidth / 4;
			grid.Reposition();
		}

		public void ShowMainMenu() {
			gameMenu.SetActive(false);
			mainMenu.SetActive(true);
			menuType = MenuType.MainMenu;
		}

		public void ShowGameMenu() {
			// The Unity object truth check skips the interstitial when no AdMob instance exists.
			if (AdMob.Instance) {
				AdMob.Instance.ShowInterstitialOnStart();
			}
			gameMenu.SetActive(true);
			mainMenu.SetActive(false);
			menuType = MenuType.GameMenu;
		}
}
