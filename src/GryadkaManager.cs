/*
 * Loads the plot list from PlayerPrefs, or builds a fresh one, and keeps it there. Every unlock
 * rewrites the whole list as a Base64 string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	public class GryadkaManager {
		private SortedList	GryadkaList;

		public GryadkaManager() {
			GryadkaList = Helper.DeserializeData(PlayerPrefsCollection.FarmState.ToString());
			// Whenever the list has entries, the first plot is unlocked and the list is saved.
			UnlockGryadka(0);
		}

		public SortedList	GetGryadkaList() {
			return GryadkaList;
		}

		public void UnlockGryadka(int index) {
			// Out-of-range indexes are ignored without saving.
			if (index < GryadkaList.Count)
			{
				Gryadka gr = GryadkaList.GetByIndex(index) as Gryadka;
				gr.isAvailable = true;
				SaveGryadkaList();
			}
		}

		public void UnlockNextGryadka() {
			foreach (Gryadka gr in GryadkaList.Values) {
				if (!gr.isAvailable) {
					gr.isAvailable = true;
					break;
				}
			}
			SaveGryadkaList();
		}

		public void UnlockAllGryadkas() {
			for (int i = 0; i != GryadkaList.Count; ++i) {
				this.UnlockGryadka(i);
			}
			SaveGryadkaList();
		}

		public Gryadka GetGryadkaByIndex(int index) {
			// SortedList orders its keys as strings. With the ten single-digit keys, index i holds
			// key i.
			return (GryadkaList.GetByIndex(index) as Gryadka);
		}

		public void SetGryadkaByIndex(int index, object Gryadka) {
			// This does not save; the change reaches PlayerPrefs with the next unlock.
			GryadkaList.SetByIndex(index, Gryadka);
		}

		public int GetGryadkaCount() {
			return GryadkaList.Count;
		}

		private void SaveGryadkaList() {
			PlayerPrefs.SetString(PlayerPrefsCollection.FarmState.ToString(), Helper.SerializeData(GryadkaList));
			PlayerPrefs.Save();
		}

}
