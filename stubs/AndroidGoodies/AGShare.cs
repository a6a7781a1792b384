// Stand-in for Android Goodies' share sheet (DeadMosquito.AndroidGoodies.AGShare): the text is kept and printed.
using System.Collections.Generic;
using UnityEngine;

namespace DeadMosquito.AndroidGoodies {
	public static class AGShare {
		public static List<string> sharedTexts = new List<string>();

		public static void ShareText(string subject, string body, bool withChooser = true, string chooserTitle = "Share via...") {
			sharedTexts.Add(body);
			Debug.Log("Share: " + body);
		}
	}
}
