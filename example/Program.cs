// The start: plays the engine's part, runs frames on the lines of standard input and prints every object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Program: 16: Each word after the count is a held name, written as name=value or bare for 1, so
// "3 Horizontal1=-1 Action1" holds that axis at -1 and Action1 pressed for three frames. The
// invariant culture makes a decimal point read the same everywhere, and a name given twice makes
// ToDictionary throw.
Engine.Start(Scenes.BuildList);
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    Input.SetHeld(words.Skip(1).Select(w => w.Split('=')).ToDictionary(w => w[0], w => w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : 1));
    // The first word is the number of frames to step with that input; zero or less steps none and
    // only prints the state.
    for (int i = int.Parse(words[0]); i > 0; i--) Engine.Step();
    Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
    foreach (var o in Engine.Objects)
    {
        var state = new List<string> { o.name, o.transform.position.ToString(), o.activeSelf ? "active" : "inactive" };
        // Only the parameters that are true are listed.
        if (o.GetComponent<Animator>() is Animator animator) state.AddRange(Scenes.AnimatorBools.Where(animator.GetBool));
        if (o.GetComponent<Renderer>() is LineRenderer { positionCount: > 0 } beam) state.Add("line end " + beam.GetPosition(beam.positionCount - 1));
        else if (o.GetComponent<Renderer>() is Renderer { material: Material material }) state.Add("material " + material.name);
        if (o.GetComponent<Image>() is Image image) state.Add(FormattableString.Invariant($"fill {image.fillAmount:F2}"));
        Console.WriteLine("  " + string.Join(" ", state));
    }
}
