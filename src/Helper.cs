/*
 * Static helpers that format seconds as a clock string and convert the plot list between a
 * SortedList and a Base64 PlayerPrefs string through BinaryFormatter.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

	public static class Helper{
		public static string SecondsToTime(float seconds) {
			int s = (int)seconds % 60;
			int m = (int)seconds / 60;
			float ms = (seconds - (int)seconds);
			// For example, 75.25 gives m 1, s 15 and ms 0.25, printed as 1:15.25.
			return string.Format("{0:0}:{1:00}{2:.00}",m,s,ms);
		}
		
		public static string SerializeData(object DataToSerialize) {
			BinaryFormatter bf = new BinaryFormatter ();
			MemoryStream ms = new MemoryStream();
			bf.Serialize (ms, DataToSerialize);
			return Convert.ToBase64String (ms.GetBuffer ());
		}
		
		public static SortedList DeserializeData(string PlayerPrefName) {
			string Data = PlayerPrefs.GetString (PlayerPrefName);
			// A missing or empty key yields a new list of ten default plots keyed 0 to 9.
			if (!string.IsNullOrEmpty (Data)) {
				BinaryFormatter bf = new BinaryFormatter ();
				MemoryStream ms = new MemoryStream (Convert.FromBase64String (Data));
			
				return (SortedList)(bf.Deserialize (ms));
			}
			return GenNewList();
		}

		static private SortedList GenNewList() {
			SortedList newList = new SortedList ();
			for (int i = 0; i < 10; ++ i) {
				Gryadka gr = new Gryadka();
				newList.Add(i.ToString(), gr);
			}
			return newList;
		}
}
