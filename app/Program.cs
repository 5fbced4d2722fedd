// The start: registers the scenes and runs the console player from the Splash scene.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		ConsolePlayer.Start("Splash");
		ConsolePlayer.Run(Console.In);
	}
}
