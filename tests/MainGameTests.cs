/*
 * Lets a real run play out with no input and checks that it ends in the Score state.
 */
using SantaRaiser.Core;
using Xunit;

namespace SantaRaiser.Tests
{
    [Collection("Engine")]
    public class MainGameTests
    {
        readonly EngineFixture engine;

        public MainGameTests(EngineFixture engine) { this.engine = engine; }

        [Fact]
        public void WithNoTouchTheSleighFallsAndTheRunEndsOnTheGround()
        {
            engine.Run(() =>
            {
                MainGame.State = GameState.Playing;
                // Caps the run at 600 frames, stopping as soon as State leaves Playing.
                for (int frame = 0; frame < 600 && MainGame.State == GameState.Playing; frame++)
                    engine.Game.RunOneFrame();

                Assert.Equal(GameState.Score, MainGame.State);
                // Reset returns the shared game to a fresh state for the next engine test.
                engine.Game.Reset();
            });
        }
    }
}
