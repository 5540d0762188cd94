// Stand-in for the BUI dialog asset (LukeWaffel.BUI), which no registry serves: a queue of message
// boxes of which the first is shown; a button of the shown box is pressed by its text.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LukeWaffel.BUI
{
	public class BUI : MonoBehaviour
	{
		public enum UIType { Message }

		readonly List<UIBox> queue = new List<UIBox> ();

		public BUI () { Instance = this; }

		public static BUI Instance { get; private set; }

		public UIBox Shown => queue.Count > 0 ? queue[0] : null;

		public void AddToQueue (UIBox box) => queue.Add (box);

		public void CloseBox (UIBox box) => queue.Remove (box);

		// Calls the handler of the shown box's button with that text, with the box and the button.
		public bool Press (string text)
		{
			var box = Shown;
			var button = box?.buttons.Find (b => b.text == text);
			if (button == null) return false;
			Engine.Run (() => button.onClick (box, button));
			return true;
		}
	}

	public class UIBox
	{
		public string id, header, body;
		public BUI.UIType type;
		public List<UIButton> buttons = new List<UIButton> ();

		public UIBox (string id, BUI.UIType type) { this.id = id; this.type = type; }
	}

	public class UIButton
	{
		public string text;
		public Action<UIBox, UIButton> onClick;

		public UIButton (string text, Action<UIBox, UIButton> onClick) { this.text = text; this.onClick = onClick; }
	}
}
