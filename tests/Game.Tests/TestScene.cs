using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene on a fresh data folder, and calls what Unity would call by name
/// (animation events and other private engine-called methods).
/// </summary>
public static class TestScene
{
    public static Scene Build()
    {
        return SceneBuilder.Build(NewDataFolder());
    }

    /// <summary>The example's scene on a fresh data folder, run until the loading view is gone.</summary>
    public static Scene Started()
    {
        Scene scene = Build();
        scene.RunSeconds(2f);
        return scene;
    }

    public static string NewDataFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Calls a method by name whatever its access, as an animation event does.</summary>
    public static object Call(object target, string method, params object[] args)
    {
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return info.Invoke(target, args);
    }

    // ---- playing a level as a player does ----

    /// <summary>Rows alternate 0 1 0 1.., 2 3 2 3..: no run and no swap makes one.</summary>
    public static void Pattern(LevelManager level)
    {
        foreach (Square square in level.Squares)
        {
            if (square != null)
            {
                square.Item.Color = square.Col % 2 + 2 * (square.Row % 2);
            }
        }
    }

    /// <summary>The last move makes a run with the first star's score: the level is won.</summary>
    public static void Win(LevelManager level)
    {
        level.Score = level.star1;
        level.Limit = 1;
        Swap(level);
    }

    /// <summary>Row 1 as 3 3 2 3..: the drag of (2,1) onto (3,1) makes 3 3 3.</summary>
    public static void Swap(LevelManager level)
    {
        Pattern(level);
        level.GetItem(0, 1).Color = 3;
        Drag(level.GetItem(2, 1), level.GetItem(3, 1));
    }

    /// <summary>A touch going down on one item and moving onto another, as the engine reports it.</summary>
    public static void Drag(Item from, Item to)
    {
        Call(from, "OnMouseDown");
        Call(to, "OnMouseEnter");
        Call(from, "OnMouseUp");
    }

    /// <summary>A tap on the level's marker (reached for the test): its play menu opens.</summary>
    public static void OpenPlayMenu(Scene scene, int number)
    {
        if (scene.KawaiiDataManager.LatestReachedLevel < number)
        {
            scene.KawaiiDataManager.LatestReachedLevel = number;
        }
        scene.LevelsMap.OnLevelTapped(number);
        Assert.True(scene.MenuPlay.activeSelf);
    }

    /// <summary>From the map to Playing, the host playing the banner's and the field's animation events.</summary>
    public static void Play(Scene scene, int number)
    {
        OpenPlayMenu(scene, number);
        scene.LevelManager.PlayLevel();
        scene.Get<AnimationManagerPrePlay>().OnFinished();
        Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");
        Assert.Equal(GameState.Playing, scene.LevelManager.gameStatus);
    }

    /// <summary>
    /// Drags a swap that makes a run (LevelManager.SwapMakesRun): while blocks are left the one
    /// nearest to a block, then the one that lines up the most items of the colours it moves.
    /// </summary>
    public static void PlayBestSwap(LevelManager level)
    {
        Item best = null, bestNeighbour = null;
        int bestValue = int.MinValue;
        foreach (Square square in level.Squares)
        {
            if (square == null)
            {
                continue;
            }
            foreach (Item neighbour in new[] { level.GetItem(square.Col + 1, square.Row), level.GetItem(square.Col, square.Row + 1) })
            {
                if (neighbour == null || !level.SwapMakesRun(square.Item, neighbour))
                {
                    continue;
                }
                int value = lined(level, neighbour.Square, square.Item) + lined(level, square, neighbour) - 10 * blockDistance(level, square);
                if (value > bestValue)
                {
                    bestValue = value;
                    best = square.Item;
                    bestNeighbour = neighbour;
                }
            }
        }
        Drag(best, bestNeighbour);
    }

    /// <summary>The items of the moved item's colour in a straight line from the square it moves to.</summary>
    private static int lined(LevelManager level, Square to, Item moved)
    {
        int count = 0;
        int[] steps = { 1, 0, -1, 0, 0, 1, 0, -1 };
        for (int s = 0; s < steps.Length; s += 2)
        {
            Item item = level.GetItem(to.Col + steps[s], to.Row + steps[s + 1]);
            for (int i = 2; item != null && item != moved && item.Color == moved.Color; i++)
            {
                count++;
                item = level.GetItem(to.Col + steps[s] * i, to.Row + steps[s + 1] * i);
            }
        }
        return count;
    }

    /// <summary>Squares from this one to the nearest block; 0 when no block is left.</summary>
    private static int blockDistance(LevelManager level, Square from)
    {
        int distance = int.MaxValue;
        foreach (Square block in level.Squares)
        {
            if (block != null && block.HasBlock)
            {
                distance = Mathf.Min(distance, Mathf.Abs(block.Col - from.Col) + Mathf.Abs(block.Row - from.Row));
            }
        }
        if (distance == int.MaxValue)
        {
            return 0;
        }
        return distance;
    }
}
