/*
 * Base class for the scene tests. Start and Make record each level scene or object they create,
 * and Frames advances the engine. Dispose, which xUnit calls after each test on that test's own
 * instance, destroys everything recorded, runs one more frame and restores the culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>Builds levels as the example program does, and takes down all a test made after it.</summary>
public abstract class LevelTest : IDisposable
{
    readonly List<GameObject> made = new List<GameObject>();
    /// <summary>
    /// Captured when xUnit creates the instance for a test, and written back in Dispose because
    /// tests such as RideTests switch cultures.
    /// </summary>
    readonly CultureInfo culture = CultureInfo.CurrentCulture;

    protected Level Start(int vehicle, int background = 0)
    {
        Level level = new Level(vehicle, background);
        made.Add(level.Scene);
        return level;
    }

    protected GameObject Make(string name, string tag = "Untagged")
    {
        GameObject gb = new GameObject(name) { tag = tag };
        made.Add(gb);
        return gb;
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }

    public void Dispose()
    {
        foreach (GameObject gb in made)
        {
            UnityEngine.Object.Destroy(gb);
        }
        Engine.RunFrame();
        CultureInfo.CurrentCulture = culture;
    }
}
