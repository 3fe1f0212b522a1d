/*
 * Shared tuning values for the game: timer limits in milliseconds, per-millisecond vertical
 * acceleration, speed and height limits, scroll speed, and one Random instance used for the theme
 * roll.
 */
using System;
using Microsoft.Xna.Framework;

namespace SantaRaiser.Core
{
    public static class GameMechanics
    {
        // Auto Fly Timers
        public const double PlayerIdleAutoFlyTimerMax = 100d;

        public const double PlayerMoveTimerMax = 500d;

        public const double WallSpawnTimerMax = 3000d;

        public const float PlayerFallSpeed = 0.025f;

        public const float PlayerUpSpeed = 0.025f;

        /// <summary>
        /// Player.Update clamps Position.Y to at least AdHeight and zeroes upward speed above it.
        /// </summary>
        public static float AdHeight = 0f;
        public static float PresentsHeight = 10f;

        public const float PlayerMaxSpeed = 8f;

        public const int MaxWallHeight = 920;

        public const float GameSpeed = 2.5f;

        public const float MinGapHeight = 300f;

        public static Random RND = new Random();
    }
}
