using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Builds levels as the example program does and takes them down after each test.</summary>
public abstract class LevelTest : IDisposable
{
    readonly List<Level> levels = new List<Level>();

    protected Level Start(int vehicle, int background = 0)
    {
        Level level = new Level(vehicle, background);
        levels.Add(level);
        return level;
    }

    public void Dispose()
    {
        foreach (Level level in levels)
        {
            UnityEngine.Object.Destroy(level.Scene);
        }
        Engine.RunFrame();
    }
}
