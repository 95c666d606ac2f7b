// The start: builds the scene, saves each NAME=NUMBER word as the menu scenes would have, runs the
// first frame, then does the other words in order as actions, printing one line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

var scene = Scene.Build();
var actions = new List<string>();
foreach (var word in args)
{
    var pair = word.Split('=');
    if (pair.Length == 2)
        PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
    else
        actions.Add(word);
}
scene.Wait(Scene.Frame);
Console.WriteLine("start: " + scene.Status());
for (int i = 0; i < actions.Count; i++)
{
    var action = actions[i];
    if (action == "wait")
        scene.Wait(float.Parse(actions[++i], CultureInfo.InvariantCulture));
    else
        scene.Act(action);
    Console.WriteLine((action == "wait" ? "wait " + actions[i] : action) + ": " + scene.Status());
}
