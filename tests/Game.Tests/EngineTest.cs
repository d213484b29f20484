using System;
using System.IO;
using TalroDor.DrawClimber;
using TalroDor.Internal.UI;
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
            GameManager.GameManagerStart = null;
            UIButtonStart.UIButtonStartClick = null;
            TXController.WinAnimationDone = null;
            Engine.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
