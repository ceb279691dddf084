using System;
using UnityEngine;

// GAME_DATA: the folder of the save (PlayerPrefs.txt), "save" by default
var game = new Game(Environment.GetEnvironmentVariable("GAME_DATA") ?? "save");
Console.Write(game.Step(string.Empty));
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.Write(game.Step(line.TrimEnd('\r')));
}
