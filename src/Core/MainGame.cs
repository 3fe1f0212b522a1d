/*
 * Runs the game as a three-state loop driven by the static State: Menu, then Playing on a fresh
 * tap, then Score when gameOver fires, and back to Menu through Reset. Each Update reads the touch
 * panel, turns it into a held flag and a fresh-press flag, and moves the player. Backgrounds
 * scroll in every state except Score. Walls, presents and collisions are only updated while
 * Playing. Draw paints the world in a batch scaled by scaleFactor, then the score, game-over board
 * and guide in an unscaled batch in raw viewport pixels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace SantaRaiser.Core
{
    public class MainGame : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Player player;

        TouchCollection previousTouches;
        TouchCollection currentTouches;

        ParallaxingBackground ground;
        ParallaxingBackground back;
        ParallaxingBackground bushes;
        ParallaxingBackground clouds1;
        ParallaxingBackground mountain;

        List<Wall> walls = new List<Wall>();
        Texture2D wallTexture;
        Texture2D topWallCapTexture;
        Texture2D bottomWallCapTexture;

        Texture2D playerTexture;
        Texture2D santaTexture;

        Texture2D groundBottom;

        Texture2D gameOverTexture;
        Texture2D scoreBoardTexture;
        Texture2D scoreTexture;
        Texture2D highScoreTexture;

        Presents presents = new Presents();

        /// <summary>
        /// Milliseconds since the last wall spawn; Reset sets it to 0 before play, so the first
        /// wall appears once just over WallSpawnTimerMax (3000 ms) of play has passed.
        /// </summary>
        double wallTimer = 1000;

        int score = 0;
        /// <summary>
        /// Multiplier for digit size, used both when drawing numbers and when sizing the scoreboard
        /// height.
        /// </summary>
        int scoreScale = 3;

        SpriteFont font;

        bool accelActive;

        /// <summary>
        /// Stays 1 unless the viewport is taller than 1280; it is the world scale applied by the
        /// matrix in Draw.
        /// </summary>
        float scaleFactor = 1f;

        /// <summary>
        /// Floor Y of the playfield: walls, ground layers and the player's lower clamp are placed
        /// from it.
        /// </summary>
        int wallHeight;

        Rectangle bottomGroundRect;

        Vector2 gameOverPosition = Vector2.Zero;
        Rectangle scoreBoardRect = Rectangle.Empty;
        int scoreBoardPadding;

        Texture2D guideTexture;

        /// <summary>
        /// Static, so Reset, Update, gameOver and Draw all read and write one shared value.
        /// </summary>
        public static GameState State { get; set; }

        Song mainMusic;
        public MainGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.SupportedOrientations = DisplayOrientation.Portrait;
            graphics.IsFullScreen = true;
            Content.RootDirectory = "Content";
        }

        DateTime start;
        DateTime end;

        protected override void Initialize()
        {
            State = GameState.Menu;

            // A 1280-high viewport gives 920; an 800-high viewport gives 800.
            wallHeight = Math.Min(GraphicsDevice.Viewport.Height, GameMechanics.MaxWallHeight);

            // Strip below the floor filled with the bottom-ground texture; for a 1280-high
            // viewport it starts at Y 921 and is 360 px tall.
            bottomGroundRect = new Rectangle(0, wallHeight+1, GraphicsDevice.Viewport.Width, (GraphicsDevice.Viewport.Height - GameMechanics.MaxWallHeight));

            // For a 1920-high viewport, scaleFactor becomes 1920 / 1280 = 1.5.
            if (GraphicsDevice.Viewport.Height > 1280)
            {
                scaleFactor = GraphicsDevice.Viewport.Height / 1280f;
            }

            player = new Player();
            ground = new ParallaxingBackground();
            back = new ParallaxingBackground();
            bushes = new ParallaxingBackground();
            clouds1 = new ParallaxingBackground();
            mountain = new ParallaxingBackground();

            // In MonoGame, base.Initialize calls LoadContent, so the player and backgrounds must
            // already exist here for LoadContent to set them up.
            base.Initialize();
        }

        /// <summary>
        /// Viewport width multiplied by scaleFactor and truncated to an int.
        /// </summary>
        public int WidthWithFactor
        {
            get
            {
                return (int)(graphics.GraphicsDevice.Viewport.Width * scaleFactor);
            }
        }

        public int HeightWithFactor
        {
            get
            {
                return (int)(graphics.GraphicsDevice.Viewport.Height * scaleFactor);
            }
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);

            playerTexture = Content.Load<Texture2D>("player");
            santaTexture = Content.Load<Texture2D>("santa");
            // The start point is divided by scaleFactor because the player is drawn under the
            // scale matrix; on 1080x1920 (scale 1.5) X is 240, which lands at 360, a third of the
            // physical width.
            player.Initialize(playerTexture, santaTexture, new Vector2(graphics.GraphicsDevice.Viewport.Width / (3 * scaleFactor), graphics.GraphicsDevice.Viewport.Height / (3 * scaleFactor)));

            wallTexture = Content.Load<Texture2D>("pipe");
            topWallCapTexture = Content.Load<Texture2D>("pipeTopCap");
            bottomWallCapTexture = Content.Load<Texture2D>("pipeBottomCap");

            font = Content.Load<SpriteFont>("gameFont");

            mainMusic = Content.Load<Song>("music");
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(mainMusic);

            // Initialised here, before any round can end and call SubmitNewScore and before Draw
            // reads HighscoreService.Current.
            HighscoreService.Init();

            groundBottom = Content.Load<Texture2D>("bottomGround");
            // The ground scrolls left by GameSpeed per Update; the other layers use smaller speeds
            // (-0.25, -0.5, -1) so they drift more slowly. Passing true as the last argument lifts
            // a layer by its texture height so its bottom sits on wallHeight.
            ground.Initialize(Content, "ground", wallHeight, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height, -GameMechanics.GameSpeed, false, false);

            clouds1.Initialize(Content, "clouds1", 200, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height, -0.25f, false, false);
            mountain.Initialize(Content, "mountain", wallHeight, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height, -0.25f, false, true);
            bushes.Initialize(Content, "bushes", wallHeight, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height, -1f, false, true);
            back.Initialize(Content, "buildings", wallHeight, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height, -0.5f, false, true);

            guideTexture = Content.Load<Texture2D>("guide");

            presents.Initialize(new Texture2D[]
            {
                Content.Load<Texture2D>("present1"),
                Content.Load<Texture2D>("present2"),
                Content.Load<Texture2D>("present3") ,
                Content.Load<Texture2D>("present4"),
                Content.Load<Texture2D>("present5")
            });

            Number.Initialize(Content);
            gameOverTexture = Content.Load<Texture2D>("gameOver");

            scoreBoardTexture = Content.Load<Texture2D>("scoreBackground");
            highScoreTexture = Content.Load<Texture2D>("highScore");
            scoreTexture = Content.Load<Texture2D>("score");

            // The banner is drawn at scale 2 in Draw, so its doubled width is used to center it.
            gameOverPosition.X = (GraphicsDevice.Viewport.Width - (gameOverTexture.Width * 2)) / 2;

            // The scoreboard is centered using the banner's unscaled width.
            scoreBoardRect.X = (GraphicsDevice.Viewport.Width - gameOverTexture.Width) / 2;
            scoreBoardRect.Width = gameOverTexture.Width;

            // The banner height serves as the vertical spacing unit for the scoreboard.
            scoreBoardPadding = gameOverTexture.Height;
            // Six paddings, the two label textures and two rows of digits at scoreScale.
            scoreBoardRect.Height = (scoreBoardPadding * 6) + highScoreTexture.Height + scoreTexture.Height + (Number.Height * scoreScale * 2);

            

            // Reset leaves the game in Menu with an empty wall list, a zero score and a fresh
            // theme roll.
            Reset();
        }

        public void Reset()
        {
            State = GameState.Menu;
            player.Reset();
            presents.Reset();
            score = 0;
            wallTimer = 0;
            // A new list replaces the old one, so walls from the previous round are no longer
            // updated or drawn.
            walls = new List<Wall>();
            RandomizeTheme();

        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The previous frame's touches are kept so PressedScreen can detect the frame a touch
            // begins.
            previousTouches = currentTouches;
            currentTouches = TouchPanel.GetState();

            bool touchedScreen = TouchedScreen();

            // Only a new press starts play; the start time goes into the ScoreEntry when the round
            // ends.
            if (PressedScreen() && State == GameState.Menu)
            {
                State = GameState.Playing;
                start = DateTime.Now;
            }
            else if (touchedScreen && State == GameState.Score)
            {
                // In Score the held touch is not passed on to the player as flap input.
                touchedScreen = false;
            }

            // The floor limit passed is wallHeight + 1, and in Menu autoFly makes the player bob
            // by itself.
            player.Update(gameTime, touchedScreen, wallHeight+1,State == GameState.Menu);

            // Freezing the layers in Score keeps the scene still behind the scoreboard.
            if (State != GameState.Score)
            {
                ground.Update();
                back.Update();
                bushes.Update();
                clouds1.Update();
                mountain.Update();
            }

            if (State == GameState.Playing)
            {
                presents.Update(gameTime);
                UpdateWalls(gameTime);
                UpdateCollision();
            }
            else if (State == GameState.Score)
            {
                UpdateGameOver(gameTime);

                // Restart needs the 500 ms banner animation to finish and a new press, so a finger
                // still down from the last flap does not restart at once.
                if (gameOverAnimationDuration <= gameOverTimer && PressedScreen())
                {
                    Reset();
                }
            }
        }

        private void UpdateWalls(GameTime gameTime)
        {
            // Only leading walls for which IsGone is true are removed; the loop stops at the first
            // one that is not.
            while (walls.Count > 0 && walls[0].IsGone())
            {
                walls.RemoveAt(0);
            }

            walls.ForEach((w) =>
            {
                w.Update(gameTime);

                // A hit with any of the player's three rectangles ends the round.
                if (w.Collides(player.Rectangles))
                {
                    gameOver();
                }
            });

            wallTimer += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (wallTimer > GameMechanics.WallSpawnTimerMax)
            {
                // Resetting to 0 instead of subtracting discards the overshoot, so the spacing
                // depends slightly on frame length.
                wallTimer = 0;

                var newWall = new Wall();
                // Each new wall gets the screen width and floor height, and its PresentRectangle
                // is used to create one present.
                newWall.Initialize(wallTexture, topWallCapTexture, bottomWallCapTexture, graphics.GraphicsDevice.Viewport.Width, wallHeight);
                walls.Add(newWall);

                presents.CreateNewPresent(newWall.PresentRectangle);
            }
        }

        /// <summary>
        /// True on every frame a touch is held, unlike PressedScreen, which is true only on the
        /// frame touches go from none to some.
        /// </summary>
        private bool TouchedScreen()
        {
            return currentTouches.Any();
        }

        private bool PressedScreen()
        {
            return currentTouches.Any() && !previousTouches.Any();
        }

        private void UpdateCollision()
        {
            // The score rises by one for each Update in which presents.Collides reports a hit.
            if (presents.Collides(player.Rectangles))
            {
                score++;
            }

            // Player.Rectangle is inflated by 2 px and the player's Y is clamped to wallHeight + 1
            // - Height, so at the lowest point its bottom is wallHeight + 3 and this check fires.
            if (player.Rectangle.Bottom >= wallHeight)
            {
                gameOver();
            }
        }

        private void gameOver()
        {
            end = DateTime.Now;

            var entry = new ScoreEntry() { score = score, start = start, end = end };

            // The entry carries the round's start and end times along with the score.
            HighscoreService.SubmitNewScore(entry);

            // Restarts the banner animation and the delay before a tap can reset.
            gameOverTimer = 0;

            // An inactive player stops responding to touch and falls faster in Player.Update.
            player.Active = false;
            State = GameState.Score;
        }

        /// <summary>
        /// Milliseconds since gameOver; the animation lasts gameOverAnimationDuration (500 ms).
        /// </summary>
        double gameOverTimer = 0;
        double gameOverAnimationDuration = 500;

        private void UpdateGameOver(GameTime gameTime)
        {
            gameOverTimer += gameTime.ElapsedGameTime.TotalMilliseconds;

            // After 510 ms the positions are no longer changed, so the board stays where the last
            // frame left it.
            if (gameOverTimer > gameOverAnimationDuration + 10)
                return;

            // The sine runs only to 0.7π: it peaks at 1 near 357 ms and ends near 0.81 at 500 ms,
            // so the banner overshoots and settles back slightly.
            var yPos = (float)Math.Sin(gameOverTimer * 0.7 * Math.PI / gameOverAnimationDuration);

            // For a 1280-high viewport with scale 1 the peak drop is 1280 / 5 = 256 px; at 500 ms
            // it is about 207 px.
            int maxGameOverHeight = (int)((graphics.GraphicsDevice.Viewport.Height / (6 - scaleFactor)) * yPos);

            gameOverPosition.Y = maxGameOverHeight;
            // The scoreboard mirrors the banner from the bottom edge, rising as the banner drops.
            scoreBoardRect.Y = graphics.GraphicsDevice.Viewport.Height - (maxGameOverHeight) - scoreBoardRect.Height;
        }

        Color skyColor = Color.White;

        /// <summary>
        /// The sky color is fixed; only the cloud layer is random. rg is 1 to 99 and must exceed
        /// 50, so clouds show for 49 of the 99 values. Called on every Reset.
        /// </summary>
        private void RandomizeTheme()
        {
            int rr = GameMechanics.RND.Next(1, 100);
            int rg = GameMechanics.RND.Next(1, 100);
            int rb = GameMechanics.RND.Next(1, 100);

            int rr2 = GameMechanics.RND.Next(1, 100);

            skyColor = new Color(146, 225, 232);

            DrawCloud = rg > 50;
        }

        bool DrawCloud = true;
        bool DrawBush = true;
        bool DrawMountain = true;

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(skyColor);

            var scale = Matrix.CreateScale(scaleFactor);

            // Point sampling keeps the pixel art sharp when the scale matrix enlarges it.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.None, RasterizerState.CullNone, null, scale);

            // Layers are drawn back to front, ending with the ground so it covers anything
            // crossing the floor line.
            if (DrawMountain)
                mountain.Draw(spriteBatch);

            back.Draw(spriteBatch);

            if (DrawBush)
                bushes.Draw(spriteBatch);

            if (DrawCloud)
                clouds1.Draw(spriteBatch);

            player.Draw(spriteBatch);

            walls.ForEach((w) =>
            {
                w.Draw(spriteBatch);
            });

            presents.Draw(spriteBatch);

            // The bottom fill goes first so the ground strip is drawn over its top edge.
            spriteBatch.Draw(groundBottom, bottomGroundRect, Color.White);
            ground.Draw(spriteBatch);

            spriteBatch.End();
            // This second batch has no scale matrix, so the HUD positions below are in raw
            // viewport pixels.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.None, RasterizerState.CullNone);

            if (State == GameState.Playing)
            {
                // The running score is centered at a quarter of the title-safe height.
                Number.Draw(spriteBatch, score, Number.Alignment.Center, new Rectangle(0, GraphicsDevice.Viewport.TitleSafeArea.Height / 4, GraphicsDevice.Viewport.TitleSafeArea.Width, 0), scoreScale);
            }

            if (State == GameState.Score)
            {
                spriteBatch.Draw(gameOverTexture, gameOverPosition, null, Color.White, 0f, Vector2.Zero, new Vector2(2), SpriteEffects.None, 0f);
                spriteBatch.Draw(scoreBoardTexture, scoreBoardRect, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0f);

                // scoreStart walks down the board, adding each item's height plus one padding.
                int scoreStart = scoreBoardRect.Top + scoreBoardPadding;

                // The score label is drawn at scale 2, so its doubled width is used to center it.
                int scoreTextureOffset = (GraphicsDevice.Viewport.TitleSafeArea.Width - (scoreTexture.Width * 2)) / 2;
                spriteBatch.Draw(scoreTexture, new Vector2(scoreTextureOffset, scoreStart), null, Color.White, 0f, Vector2.Zero, new Vector2(2), SpriteEffects.None, 0f);
                scoreStart += (scoreTexture.Height*2) + scoreBoardPadding;

                Number.Draw(spriteBatch, score, Number.Alignment.Center, new Rectangle(0, scoreStart, GraphicsDevice.Viewport.TitleSafeArea.Width, 0), scoreScale);
                scoreStart += (Number.Height * scoreScale) + scoreBoardPadding;

                // The high-score label is drawn unscaled and centered on its own width.
                scoreTextureOffset = (GraphicsDevice.Viewport.TitleSafeArea.Width - highScoreTexture.Width) / 2;
                spriteBatch.Draw(highScoreTexture, new Vector2(scoreTextureOffset, scoreStart), Color.White);
                scoreStart += highScoreTexture.Height + scoreBoardPadding;
                Number.Draw(spriteBatch, HighscoreService.Current.score, Number.Alignment.Center, new Rectangle(0, scoreStart, GraphicsDevice.Viewport.TitleSafeArea.Width, 0), scoreScale);
            }

            if (State == GameState.Menu)
            {
                DrawGuide();
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
        /// <summary>
        /// Centers the guide texture within the title-safe area.
        /// </summary>
        private void DrawGuide()
        {
            var screenWidth = GraphicsDevice.Viewport.TitleSafeArea.Width;
            var screenHeight = GraphicsDevice.Viewport.TitleSafeArea.Height;
            var guidePosition = new Vector2((screenWidth - guideTexture.Width) / 2, (screenHeight - guideTexture.Height) / 2);
            spriteBatch.Draw(guideTexture, guidePosition, Color.White);
        }
    }
}
