/*
 * Drives Player directly, without the engine, one 1/60 s frame at a time. The tests cover climbing
 * and falling, the clamps at the ad strip and the ground, the tilt of the team, and the behaviour
 * once the sleigh is inactive.
 */
using System;
using Microsoft.Xna.Framework;
using SantaRaiser.Core;
using Xunit;

namespace SantaRaiser.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// Elapsed time is 1000/60 ms, one frame at 60 frames a second.
        /// </summary>
        static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(1000 / 60.0));
        const float MaxHeight = 921;

        static Player NewPlayer()
        {
            var player = new Player { Width = 100, Height = 72, StartLocation = new Vector2(240, 400) };
            // Reset is called after StartLocation is set, so the player starts from that location.
            player.Reset();
            return player;
        }

        [Fact]
        public void HoldingClimbsReleasingFallsAndTheSleighStaysBetweenAdStripAndGround()
        {
            // AdHeight is a static shared with other tests, so it is set here rather than assumed.
            GameMechanics.AdHeight = 100;
            var player = NewPlayer();

            float y = player.Position.Y;
            player.Update(Frame, true, MaxHeight, false);
            Assert.True(player.Position.Y < y);

            for (int i = 0; i < 300; i++)
            {
                player.Update(Frame, true, MaxHeight, false);
                Assert.True(player.Position.Y >= GameMechanics.AdHeight);
            }
            // After 300 held frames the sleigh must sit exactly on the ad strip's edge, not merely
            // below it.
            Assert.Equal(GameMechanics.AdHeight, player.Position.Y);

            y = player.Position.Y;
            player.Update(Frame, false, MaxHeight, false);
            Assert.True(player.Position.Y > y);

            for (int i = 0; i < 300; i++)
            {
                player.Update(Frame, false, MaxHeight, false);
                Assert.True(player.Position.Y <= MaxHeight - player.Height);
            }
            // The lowest position is MaxHeight minus the sleigh's height: 921 - 72 = 849.
            Assert.Equal(MaxHeight - player.Height, player.Position.Y);
        }

        [Fact]
        public void TheTeamTiltsUpWhileClimbingDownWhileFallingAndDownAtOnceWhenInactive()
        {
            var player = NewPlayer();
            for (int i = 0; i < 40; i++)
                player.Update(Frame, true, MaxHeight, false);
            // Forty frames of climbing are enough to reach the full upward tilt of exactly -30
            // degrees.
            Assert.Equal(MathHelper.ToRadians(-30), player.Rotation());

            player.Update(Frame, false, MaxHeight, false);
            // A single falling frame must leave the tilt strictly between 0 and 30 degrees, so it
            // turns gradually rather than snapping.
            Assert.InRange(player.Rotation(), 0.01f, MathHelper.ToRadians(30) - 0.01f);
            for (int i = 0; i < 40; i++)
                player.Update(Frame, false, MaxHeight, false);
            Assert.Equal(MathHelper.ToRadians(30), player.Rotation());

            var crashed = NewPlayer();
            crashed.Active = false;
            // Setting Active to false gives the full downward tilt at once, with no Update.
            Assert.Equal(MathHelper.ToRadians(30), crashed.Rotation());
        }

        [Fact]
        public void AnInactiveSleighFallsFasterAndIgnoresTheTouch()
        {
            var active = NewPlayer();
            var crashed = NewPlayer();
            crashed.Active = false;

            for (int i = 0; i < 10; i++)
            {
                active.Update(Frame, false, MaxHeight, false);
                // The crashed sleigh is pressed and the active one is not, yet the crashed one
                // must end lower after 10 frames.
                crashed.Update(Frame, true, MaxHeight, false);
            }
            Assert.True(crashed.Position.Y > active.Position.Y);
        }
    }
}
