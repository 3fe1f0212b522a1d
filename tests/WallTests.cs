/*
 * Builds real walls from the game's pipe textures on the shared engine. The tests check that each
 * wall's gap lies inside the playable band and is the only clear passage. They also check that a
 * gift placed in the gap can be taken once, and that a wall scrolls off the left edge in the
 * expected number of frames.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SantaRaiser.Core;
using Xunit;

namespace SantaRaiser.Tests
{
    [Collection("Engine")]
    public class WallTests
    {
        const int ScreenWidth = 720, WallHeight = 920;
        static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(1000 / 60.0));

        readonly EngineFixture engine;

        public WallTests(EngineFixture engine) { this.engine = engine; }

        Wall NewWall()
        {
            var content = engine.Game.Content;
            var wall = new Wall();
            wall.Initialize(content.Load<Texture2D>("pipe"), content.Load<Texture2D>("pipeTopCap"), content.Load<Texture2D>("pipeBottomCap"), ScreenWidth, WallHeight);
            return wall;
        }

        [Fact]
        public void EveryLayoutLeavesAGapOnTheScreenThatClearsItsOwnWall()
        {
            engine.Run(() =>
            {
                GameMechanics.AdHeight = 100;
                // A fixed seed makes the 200 random layouts the same on every run.
                GameMechanics.RND = new Random(7);
                for (int i = 0; i < 200; i++)
                {
                    var wall = NewWall();
                    var gap = wall.PresentRectangle;

                    Assert.True(gap.Height > 0);
                    // The gap must lie between the ad strip and the bottom of the wall.
                    Assert.True(gap.Top >= GameMechanics.AdHeight && gap.Bottom <= WallHeight);
                    Assert.False(wall.Collides(new[] { gap }));

                    var aboveGap = new Rectangle(gap.X, 0, gap.Width, gap.Top);
                    var belowGap = new Rectangle(gap.X, gap.Bottom, gap.Width, WallHeight - gap.Bottom);
                    // The strips above and below the gap, at the gap's width, must register a hit,
                    // so the wall blocks everywhere but the gap.
                    Assert.True(wall.Collides(new[] { aboveGap, belowGap }));
                }
            });
        }

        [Fact]
        public void AGiftInTheGapIsCollectedOnceAndAWallPastTheLeftEdgeIsGone()
        {
            engine.Run(() =>
            {
                var content = engine.Game.Content;
                var presents = new Presents();
                presents.Initialize(new[] { 1, 2, 3, 4, 5 }.Select(n => content.Load<Texture2D>("present" + n)).ToArray());

                var wall = NewWall();
                presents.CreateNewPresent(wall.PresentRectangle);
                // The first check collects the gift; the second, on the same rectangle, must find
                // nothing left.
                Assert.True(presents.Collides(new[] { wall.PresentRectangle }));
                Assert.False(presents.Collides(new[] { wall.PresentRectangle }));

                int frames = 0;
                // The 1000-frame cap stops a wall that never leaves from looping forever.
                while (!wall.IsGone() && frames++ < 1000)
                    wall.Update(Frame);
                Assert.True(wall.IsGone());
                // The wall has to travel the screen width plus 100 px at 2.5 px a frame: 820 / 2.5
                // = 328, so 328 to 330 frames.
                Assert.InRange(frames, (ScreenWidth + 100) / 2.5, (ScreenWidth + 100) / 2.5 + 2);
            });
        }
    }
}
