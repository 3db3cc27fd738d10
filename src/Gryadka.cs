/*
 * Serializable plot state, kept in a SortedList that Helper stores through BinaryFormatter.
 */
using System;

	[System.Serializable]
	public class Gryadka {
		public int upgradeLevel = 0;
		public bool isAvailable = false;

		public string GryadkaName;
		private int GryadkaBestScores;
		private int UserScores;
		private int UserStars;
	}
