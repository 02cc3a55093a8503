// Stands in for the Etcetera device plug-in: native alerts and progress dialogs.
// Each is printed to standard output; a two-button alert waits until the host answers it with Answer(button).
using System;

public static class Etcetera
{
	static Action<string> pending;
	static string[] pendingButtons;

	public static string LastAlertMessage { get; private set; }
	public static bool ProgressDialogOpen { get; private set; }

	public static void ShowAlert(string title, string message, string button)
	{
		LastAlertMessage = message;
		Console.WriteLine("[alert] " + title + ": " + message + " [" + button + "]");
	}

	public static void ShowAlert(string title, string message, string positiveButton, string negativeButton, Action<string> onButtonClicked)
	{
		LastAlertMessage = message;
		pending = onButtonClicked;
		pendingButtons = new[] { positiveButton, negativeButton };
		Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	/// <summary>Answers the open two-button alert with one of its buttons; false when none is open or the button is not on it.</summary>
	public static bool Answer(string button)
	{
		if (pending == null)
		{
			Console.WriteLine("[alert] no alert is waiting for an answer");
			return false;
		}
		string chosen = Array.Find(pendingButtons, b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase));
		if (chosen == null)
		{
			Console.WriteLine("[alert] the alert has no button " + button);
			return false;
		}
		Action<string> callback = pending;
		pending = null;
		pendingButtons = null;
		callback(chosen);
		return true;
	}

	public static void ShowProgressDialog(string title, string message)
	{
		ProgressDialogOpen = true;
		Console.WriteLine("[progress] " + (string.IsNullOrEmpty(title) ? "" : title + ": ") + message);
	}

	public static void HideProgressDialog()
	{
		if (!ProgressDialogOpen) return;
		ProgressDialogOpen = false;
		Console.WriteLine("[progress hidden]");
	}
}
