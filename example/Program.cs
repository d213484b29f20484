using System;
using System.IO;
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The start: boots the game, taps Start like a player, draws a shape for the racer, runs frames
/// until the player crosses the finish line, taps Next and races the next level the same way.
/// </summary>
public static class Program
{
    public static int Main()
    {
        if (Environment.GetEnvironmentVariable("GAME_DATA_PATH") == null)
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "draw-climber-" + Guid.NewGuid().ToString("N")));
        }
        GameScenes.RegisterAll();
        Engine.Boot();
        for (int race = 0; race < 2; race++)
        {
            if (race > 0)
            {
                GameScenes.NextButton.onClick.Invoke();
            }
            Engine.Run(1f);
            Console.WriteLine("== Level " + GameManager.instance.currentLevel + (GameManager.instance.opponent ? ", against the opponent" : ", alone"));
            GameScenes.StartButton.onClick.Invoke();
            GameScenes.OnDrawingStart.Raise();
            GameScenes.OnDrawing.Raise(GameScenes.Stroke(12), true);
            GameScenes.OnDrawingEnded.Raise();
            for (int frame = 0; frame < 60 * 60 && !GameManager.instance.player.hasEnteredFinishingLine; frame++)
            {
                Engine.Step();
            }
            Engine.Run(0.5f);
            Player player = GameManager.instance.player;
            Console.WriteLine("== Finished in " + Time.time.ToString("0.0") + " s of game time, first: " + player.finishedFirst
                + ", coins earned: " + TalroDor.Internal.UI.RewardManager.instance.coinsEarned + ", next level: " + GameScenes.CurrentLevel.currentLevel);
        }
        return 0;
    }
}
