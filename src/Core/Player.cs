/*
 * Moves and draws the flying player as a chain of three sprites: a lead deer at Position, a second
 * deer and Santa behind it. Update turns touch, or the menu's auto-fly, into vertical
 * acceleration, clamps speed and position, and pushes Position.Y into a six-slot history that the
 * trailing sprites read, so they follow the leader's path with a delay. Rotation sets a target
 * tilt from how long the player has been rising or falling, and TurnToFace eases the lead deer
 * towards it. Initialize must run first because the sizes, origin and Reset depend on the
 * textures.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SantaRaiser.Core
{
    public class Player
    {
        public Vector2 Position;

        /// <summary>
        /// Vertical speed in pixels per Update; negative values move up.
        /// </summary>
        float SpeedY = 0;
        public bool Active;

        public Texture2D TextureDeer;
        public Texture2D TextureSanta;

        Vector2 DrawOffset;
        Vector2 Origin;
        float Scale = 1;

        /// <summary>
        /// Scale is chosen so the deer is this tall; a 144 px texture gives Scale 0.5.
        /// </summary>
        const int DesiredHeight = 72; // the desired height of the mask in pixels
        const float TurnSpeed = .75f;

        float rotation = 0;

        double moveDownTimer = 0;
        double moveUpTimer = 0;

        double PlayerIdleAutoFlyTimer = 0;

        bool IdleFlyUp = true;

        public Vector2 StartLocation { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// Y history with the newest value in the last slot and the oldest, five updates old, in
        /// slot 0.
        /// </summary>
        public Vector2[] Positions = new Vector2[6];

        public void Initialize(Texture2D textureDeer, Texture2D textureSanta, Vector2 position)
        {
            TextureDeer = textureDeer;
            TextureSanta = textureSanta;
            Scale = (float)DesiredHeight / TextureDeer.Height;
            Width = (int)(textureDeer.Width * Scale);
            Height = (int)(textureDeer.Height * Scale);

            StartLocation = position;
            Reset();

            // Origin is the texture center and DrawOffset is half the scaled size, so adding
            // DrawOffset to the top-left position lets a sprite rotate about its center.
            Origin = new Vector2(textureDeer.Width / 2, textureDeer.Height / 2);
            DrawOffset = new Vector2(Width / 2, Height / 2);

        }

        public void Reset()
        {
            Position = StartLocation;
            // Only the newest slot is set; older slots keep earlier values until later shifts
            // replace them.
            Positions[Positions.Length - 1].Y = Position.Y;

            moveDownTimer = 0;
            PlayerIdleAutoFlyTimer = 0;
            moveUpTimer = 0;
            Active = true;
            SpeedY = 0;
        }

        private void CalculatePositions()
        {
            // The copy keeps the old values because the last slot is overwritten before the shift
            // reads it; [a,b,c,d,e,f] with new Y n becomes [b,c,d,e,f,n].
            Vector2[] newPositions = new Vector2[Positions.Length];
            Positions.CopyTo(newPositions, 0);

            Positions[Positions.Length - 1].Y = Position.Y;

            for (int i = Positions.Length - 2; i >= 0; i--)
            {
                Positions[i].Y = newPositions[i + 1].Y;
            }

        }
        /// <summary>
        /// Santa uses the oldest Y (slot 0) and the second deer uses slot 3, two updates old. X
        /// offsets come from unscaled texture widths with integer division.
        /// </summary>
        Vector2 GetPlayerPos(bool santa)
        {
            if (santa)
                return new Vector2(Position.X - (TextureDeer.Width / 4 * 2) - (TextureSanta.Width / 4 * 3), Positions[0].Y);
            else
                return new Vector2(Position.X - (TextureDeer.Width / 4 * 2) - 2, Positions[Positions.Length / 2].Y);
        }
        /// <summary>
        /// Inflated by 2 px per side; MainGame uses it for the floor check.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                Rectangle r = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
                r.Inflate(2, 2);
                return r;
            }
        }
        /// <summary>
        /// Each rectangle is shrunk by 5 px per side, so edge contact with walls or presents does
        /// not count.
        /// </summary>
        public Rectangle[] Rectangles
        {
            get
            {
                var rects = new Rectangle[3];
                rects[0] = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);

                var p = GetPlayerPos(false);
                rects[1] = new Rectangle((int)p.X, (int)p.Y, Width, Height);

                p = GetPlayerPos(true);
                rects[2] = new Rectangle((int)p.X, (int)p.Y, (int)(TextureSanta.Width * Scale), (int)(TextureSanta.Width * Scale));

                var i = -5;
                rects[0].Inflate(i, i);
                rects[1].Inflate(i, i);
                rects[2].Inflate(i, i);

                return rects;

            }
        }

        /// <summary>
        /// Menu bobbing: rise for just over 100 ms, then fall until Y passes StartLocation.Y, then
        /// rise again. Subtracting the maximum keeps the overshoot for the next rise.
        /// </summary>
        private void UpdateAutoFly(GameTime gameTime)
        {
            if (IdleFlyUp)
            {
                PlayerIdleAutoFlyTimer += gameTime.ElapsedGameTime.TotalMilliseconds;
                if (PlayerIdleAutoFlyTimer > GameMechanics.PlayerIdleAutoFlyTimerMax)
                {
                    PlayerIdleAutoFlyTimer -= GameMechanics.PlayerIdleAutoFlyTimerMax;
                    IdleFlyUp = false;
                }
            }
            else
            {
                if (Position.Y > StartLocation.Y)
                {
                    IdleFlyUp = true;
                }
            }
        }

        public void Update(GameTime gameTime, bool increaseSpeed, float maxHeight, bool autoFly)
        {
            CalculatePositions();

            if (Position.X < -Width)
            {
                Active = false;
            }

            float maxSpeed = GameMechanics.PlayerMaxSpeed;

            // Either live control or menu auto-fly applies; otherwise the player drops.
            if (Active || autoFly)
            {

                if (autoFly)
                {
                    UpdateAutoFly(gameTime);
                    increaseSpeed = IdleFlyUp;
                }

                if (increaseSpeed)
                {
                    // The speed change scales with frame time: a 16 ms frame changes SpeedY by
                    // 0.025 * 16 = 0.4.
                    SpeedY -= (float)(GameMechanics.PlayerUpSpeed * gameTime.ElapsedGameTime.TotalMilliseconds);
                    moveUpTimer += gameTime.ElapsedGameTime.TotalMilliseconds;
                    moveDownTimer = 0;
                }
                else
                {
                    SpeedY += (float)(GameMechanics.PlayerFallSpeed * gameTime.ElapsedGameTime.TotalMilliseconds);
                    moveDownTimer += gameTime.ElapsedGameTime.TotalMilliseconds;
                    moveUpTimer = 0;
                }
            }
            else
            {
                // When inactive, any upward speed becomes 8 px downward, gravity is five times
                // stronger and the speed cap rises to 32.
                if (SpeedY < 0)
                {
                    SpeedY = maxSpeed;
                }
                SpeedY += (float)(GameMechanics.PlayerFallSpeed * 5 * gameTime.ElapsedGameTime.TotalMilliseconds);
                maxSpeed = GameMechanics.PlayerMaxSpeed * 4;

                moveDownTimer += gameTime.ElapsedGameTime.TotalMilliseconds;
                moveUpTimer = 0;
            }

            SpeedY = MathHelper.Clamp(SpeedY, -maxSpeed, maxSpeed);

            Position.Y += SpeedY;

            // The player stays level while auto-flying in the menu.
            rotation = autoFly ? 0 : TurnToFace(rotation, Rotation(), TurnSpeed);

            // Limit speed
            if (Position.Y < GameMechanics.AdHeight)
            {
                SpeedY = 0;
            }
            // Keeps the sprite between AdHeight and maxHeight minus its height.
            Position.Y = MathHelper.Clamp(Position.Y, GameMechanics.AdHeight, maxHeight - this.Height);
        }

        /// <summary>
        /// Turns at most turnSpeed (0.75 rad) per call, going the short way around because the
        /// difference is wrapped.
        /// </summary>
        static float TurnToFace(float currentAngle, float targetRotation, float turnSpeed)
        {
            float difference = WrapAngle(targetRotation - currentAngle);

            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);

            return WrapAngle(currentAngle + difference);
        }

        /// <summary>
        /// Brings an angle into the range -π to π by adding or subtracting 2π.
        /// </summary>
        static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(TextureDeer, Position + DrawOffset, null, Color.White, rotation, Origin, Scale, SpriteEffects.None, 0f);
            spriteBatch.Draw(TextureDeer, GetPlayerPos(false) + DrawOffset, null, Color.White, rotation, Origin, Scale, SpriteEffects.None, 0f);
            // Santa is drawn without rotation.
            spriteBatch.Draw(TextureSanta, GetPlayerPos(true) + DrawOffset, null, Color.White, 0f, Origin, Scale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Inactive, or falling for over 500 ms, gives 30° nose down; during a fall the tilt eases
        /// in as sin(t·π/1000), so at 250 ms it is about 21°; rising mirrors this towards -30°.
        /// </summary>
        public float Rotation()
        {
            if (!Active || moveDownTimer > GameMechanics.PlayerMoveTimerMax)
                return MathHelper.ToRadians(30);
            else if (moveDownTimer != 0 && moveDownTimer < GameMechanics.PlayerMoveTimerMax)
            {
                var t = (float)Math.Sin((moveDownTimer * 0.5 * Math.PI) / GameMechanics.PlayerMoveTimerMax);
                return MathHelper.ToRadians(t * 30);
            }
            else if (moveUpTimer != 0)
            {
                if (moveUpTimer > GameMechanics.PlayerMoveTimerMax)
                    return MathHelper.ToRadians(-30);
                else if (moveUpTimer < GameMechanics.PlayerMoveTimerMax)
                {
                    var t = (float)Math.Sin((moveUpTimer * 0.5 * Math.PI) / GameMechanics.PlayerMoveTimerMax);
                    return MathHelper.ToRadians(t * -30);
                }
            }

            return 0;
        }
    }
}
