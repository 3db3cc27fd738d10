/*
 * Checks GryadkaManager without a scene. A new manager has ten beds, only the first open, and
 * writes FarmState. Changes, including an unlock past the last index, read back in a second
 * manager. Tests run one at a time because they share static state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GardenBedsTests {
	[Fact]
	public void BedsAreKeptInPlayerPrefsAndReadBack() {
		PlayerPrefs.DeleteAll();
		GryadkaManager manager = new GryadkaManager();
		Assert.Equal(10, manager.GetGryadkaCount());
		Assert.True(manager.GetGryadkaByIndex(0).isAvailable);
		Assert.False(manager.GetGryadkaByIndex(1).isAvailable);
		Assert.NotEqual("", PlayerPrefs.GetString("FarmState"));

		manager.UnlockGryadka(3);
		manager.SetGryadkaByIndex(5, new Gryadka { upgradeLevel = 4 });
		manager.UnlockGryadka(10);
		// Opens bed 1, the next closed one, as the reread shows.
		manager.UnlockNextGryadka();
		GryadkaManager reread = new GryadkaManager();
		Assert.True(reread.GetGryadkaByIndex(1).isAvailable);
		Assert.True(reread.GetGryadkaByIndex(3).isAvailable);
		Assert.False(reread.GetGryadkaByIndex(2).isAvailable);
		Assert.Equal(4, reread.GetGryadkaByIndex(5).upgradeLevel);

		reread.UnlockAllGryadkas();
		for (int i = 0; i < 10; i++) {
			Assert.True(reread.GetGryadkaByIndex(i).isAvailable);
		}
		// 125.5 s is 2 minutes and 5.5 seconds.
		Assert.Equal("2:05.50", Helper.SecondsToTime(125.5f));
	}
}
