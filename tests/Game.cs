/*
 * Wraps a Host that drives the game scene through text commands, and collects everything it prints
 * in one StringWriter. The constructor gives each game a fresh temporary data folder, or reuses a
 * given one so that a test can restart on saved data. It then builds the scene and starts the
 * host. Run returns only the text its own commands produced. StrokeWhileOn, StrokeWhileOff,
 * WinRound and LoseRound are built from Run. Test parallelization is off for the whole assembly
 * because the environment variable and GameScene.instance are shared by the whole process.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, in a data folder of its own, and runs the example's commands on it.
public class Game
{
    public readonly string DataPath;
    private StringWriter m_output = new StringWriter();
    private Host m_host;

    public Game(string dataPath = null)
    {
        // The "N" format gives 32 hex digits with no hyphens. Passing an existing DataPath is how
        // the restart tests reopen the same saved data.
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        // This is set before Scene.Build and Host.Start, so the scene and host are created with
        // this game's folder already in place.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        global::Scene.Build();
        m_host = new Host(m_output);
        m_host.Start();
    }

    public GameScene Scene
    {
        get { return GameScene.instance; }
    }

    public string Output
    {
        get { return m_output.ToString(); }
    }

    public string Run(params string[] lines)
    {
        // Run records the buffer length first. If 120 characters are already buffered and the
        // commands add 30, Substring(120) returns just those 30.
        int start = m_output.GetStringBuilder().Length;
        foreach (string line in lines)
            m_host.Run(line);
        return Output.Substring(start);
    }

    public GameObject Find(string name)
    {
        return Host.Find(name);
    }

    public float PlayerY
    {
        get { return Scene.m_objectPlayer.transform.localPosition.y; }
    }

    public void StrokeWhileOn(int strokes)
    {
        // Each pass either waits 0.016 s or presses A when the first stroke image shows m_imageOn.
        // The cap of 6000 passes (about 96 s) ends the loop even if strokes remain.
        for (int frames = 0; strokes > 0 && frames < 6000; frames++)
        {
            if (Scene.m_listStrokes[0].overrideSprite == Scene.m_imageOn)
            {
                Run("key A");
                strokes--;
            }
            else
            {
                Run("wait 0.016");
            }
        }
    }

    public void StrokeWhileOff()
    {
        // StrokeWhileOff waits up to 600 frames (9.6 s) for the image to leave its on sprite, then
        // presses A whether or not that happened.
        for (int frames = 0; Scene.m_listStrokes[0].overrideSprite == Scene.m_imageOn && frames < 600; frames++)
            Run("wait 0.016");
        Run("key A");
    }

    public void WinRound()
    {
        // Ten strokes win a round. Waiting 4 s covers the finish, and Replay plus 1 s returns to
        // the start screen.
        Run("GameScene.Play");
        StrokeWhileOn(10);
        Run("wait 4", "GameScene.Replay", "wait 1");
    }

    public void LoseRound()
    {
        // A truck-and-ground collision ends the round in a loss.
        Run("collide MTCharacter ground", "wait 1", "GameScene.Replay", "wait 1");
    }
}
