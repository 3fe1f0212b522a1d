/*
 * Runs every engine test on one dedicated worker thread that owns a single MainGame. The
 * constructor starts the thread and builds the game. Run hands an action to that thread, blocks
 * until it finishes, and rethrows any failure on the caller. Dispose tears the game down on the
 * same thread and then stops it.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using SantaRaiser.Core;
using Xunit;

namespace SantaRaiser.Tests
{
    /// <summary>
    /// MonoGame does its GL work on the thread that first used it, so every engine test runs its
    /// work through Run, on one thread, with one MainGame.
    /// </summary>
    public sealed class EngineFixture : IDisposable
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly Thread thread;

        public MainGame Game { get; private set; }

        public EngineFixture()
        {
            // The loop drains queued actions in order and ends only once CompleteAdding has been
            // called and the queue is empty.
            thread = new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) action(); });
            thread.Start();
            Run(() =>
            {
                Game = new MainGame();
                // Tests start from a game that has already run one frame.
                Game.RunOneFrame();
            });
        }

        public void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    // Set runs after the try/catch, so a throwing action still releases the
                    // waiting caller instead of hanging it.
                    done.Set();
                });
                done.Wait();
            }
            // Rethrows on the test's thread with the worker's stack trace kept, so xUnit reports
            // the real failure.
            error?.Throw();
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            // The game is disposed through Run first, because the worker must still be consuming
            // when that happens; then the loop is ended and joined.
            work.CompleteAdding();
            thread.Join();
        }
    }

    /// <summary>
    /// xUnit builds one EngineFixture for all classes marked [Collection("Engine")], and disposes
    /// it after the last of them.
    /// </summary>
    [CollectionDefinition("Engine")]
    public class EngineCollection : ICollectionFixture<EngineFixture> { }
}
