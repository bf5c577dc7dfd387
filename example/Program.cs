// The host's part of the engine: starts the game's `main` scene and plays it frame by frame from
// typed commands, read from standard input or from the script file named as the first argument.
using System;
using System.IO;
using UnityEngine;

static class Program {
	static void Main(string[] args) {
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		PlayerLoop.Run(GameStart.BuildScene, "main", input);
	}
}
