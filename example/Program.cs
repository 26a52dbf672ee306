/*
 * Builds the city scene and runs 60 frames so the scripts start. It then walks the player into
 * Mission_0's zone to start it, and on to the finish, printing the minimap, the spawned car, the
 * result, the sound, the money and the saved progress at each stage.
 */
using System;
using System.Linq;
using UnityEngine;

// Plays Unity's part: loads the scene, runs its frames, and prints what the game shows and holds.
var s = CityScene.Build();
Engine.Frames(60);
Console.WriteLine($"Mission_{s.missions.mission_num} shown: {s.mission.gameObject.activeSelf}, minimap icons: " +
    string.Join(", ", s.game.minimap.Select(m => $"{m.icon} at {m.target.name}")));

s.Walk(s.zone.position);
s.Touch(s.zone);
Engine.Frame();
Console.WriteLine($"Mission started: {s.missions.objects.Count} car at {s.missions.objects[0].position}, restart button shown: " +
    s.missions.button_restart.gameObject.activeSelf);

s.Touch(s.zone, "OnTriggerExit");
s.Walk(s.finish.position);
Engine.Frame();
Console.WriteLine($"Reached {s.finish.name}: screen shows \"{s.missions.label_1.text}\", sound: {string.Join(", ", Engine.played)}");
Console.WriteLine($"Money: {s.purse.money}, saved mission2: {PlayerPrefs.GetInt("mission2")}");
// 300 frames of 0.02 s are 6 seconds of game time.
Engine.Frames(300);
Console.WriteLine($"Five seconds later the result shown: {s.missions.label_1.gameObject.activeSelf}; errors: {Engine.errors.Count}");
