using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh in MainMenu, with its own save folder and the console captured.
/// </summary>
public abstract class Session : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter Output = new StringWriter();

    protected Session()
    {
        Console.SetOut(Output);
        Application.persistentDataPath = folder;
        SystemInfo.supportsGyroscope = false;
        LevelTransition.isNewGame = false;
        UnityEngine.Random.InitState(1);
        Scenes.Install();
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    protected static PlayerScript Player
    {
        get { return Find<PlayerScript>(); }
    }

    protected static OrgeScript Ogre
    {
        get { return Find<OrgeScript>(); }
    }

    protected static GameManager Manager
    {
        get { return Find<GameManager>(); }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static void Play(params string[] lines)
    {
        foreach (var line in lines) Program.Run(line);
    }

    protected static void NewGame(string level = "Level1")
    {
        Play("click LevelTransition.PlayGame", "click LevelTransition.NewGame");
        if (level != "Level1") Play("load " + level);
        Play("wait 0.1");
    }

    protected int Count(string printed)
    {
        return Output.ToString().Split(printed).Length - 1;
    }
}
