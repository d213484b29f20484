using System;
using System.IO;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of every test: a fresh engine and an empty PlayerPrefs folder of its own. The game's static
    /// hooks outlive the engine (TXController subscribes to them and never leaves), so they are emptied too.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath;

        protected EngineTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
            Engine.Reset();
        }

        public virtual void Dispose()
        {
            Relaunch();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }

        // A new launch of the game: the engine and the game's static hooks start over, the saved data stays.
        protected static void Relaunch()
        {
            GameManager.GameManagerStart = null;
            UIButtonStart.UIButtonStartClick = null;
            TXController.WinAnimationDone = null;
            Engine.Reset();
        }

        protected static bool Shown(UIElement e) => e.gameObject.activeInHierarchy && e.GetComponent<CanvasGroup>().alpha == 1f;
    }
}
