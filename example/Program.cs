// The host: plays the part of the Unity player. It loads the first scene, or the one the first argument
// names, and reads typed commands (tap, key, wait, look, drag, contact, alert) from standard input, one a
// line, until input ends.
using System;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		if (args.Length > 0) Host.Start(args[0]);
		else Host.Start();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Host.Execute(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
	}
}
