/*
 * Holds one top-bar message with a colour code, a remaining display count and a progress value.
 * PopShow marks it showing and uses up one count, and ShowEnd clears both the showing flag and the
 * progress.
 */
using UnityEngine;

public class TopBarNotificationData {
	public const int COLOR_RED = 0;
	public const int COLOR_ORANGES = 1;
	public const int COLOR_GREEN = 2;
	public const int COLOR_WHITE = 3;

	public string Message {get; private set;}
	public bool IsHorizontalStyle {get; private set;}
	public int CountMax {get; private set;}
	public int Count {get; private set;}
	public int Color {get; private set;}
	public float TimeAdd {get; private set;}
	public bool IsShowing {get; private set;}
	public float Progress;
	public TopBarNotificationData (string message, int color, int count, bool horizontal = true){
		Message = message;
		IsHorizontalStyle = horizontal;
		Color = color;
		Count = CountMax = count;
		TimeAdd = Time.time;
	}

	public void ShowEnd () {
		IsShowing = false;
		Progress = 0;
	}

	/// <summary>
	/// Drops any remaining repeats; when the message is not showing, Progress jumps to 1.
	/// </summary>
	public void EndNext () {
		Count = 0;
		if (!IsShowing) {
			Progress = 1;
		}
	}

	public void PopShow () {
		IsShowing = true;
		Count--;
	}

	/// <summary>
	/// COLOR_WHITE and any unknown code both fall to white.
	/// </summary>
	public string ColorStr {
		get {
			switch (Color) {
			case COLOR_RED:
				return "#ff0000";
			case COLOR_GREEN:
				 return "#00ff00";
			case COLOR_ORANGES:
				return "#FF8000";
			default:
				return "#ffffff";
			}
		}
	}
}
