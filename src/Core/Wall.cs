/*
 * Models one scrolling obstacle column made of one or two vertical segments with end caps.
 * Initialize picks a random layout and places it at the right screen edge. Update moves it left by
 * the game speed, IsGone reports when it has left the screen, and Collides tests it against the
 * player's rectangles. Each layout also sets PresentRectangle, the area where a present's top-left
 * corner can go so the present stays clear of the wall and its caps.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SantaRaiser.Core {
    public class Wall {
        private Texture2D MainTexture;
        private Texture2D TopCapTexture;
        private Texture2D BottomCapTexture;
        /// <summary>
        /// Segments keep their generated Y and height. Drawing and collision ignore their X and use
        /// CurrentX instead.
        /// </summary>
        private List<Rectangle> Rectangles = new List<Rectangle>();
        private float CurrentX;
        private int xoffset = 7;
        private int previousWallType = -1;
        private bool DrawEndingOnBothSides;

        /// <summary>
        /// Set once at creation with the spawn X. It does not move with Update.
        /// </summary>
        public Rectangle PresentRectangle;

        public Wall() {
            
        }

        public void Initialize(Texture2D mainTexture, Texture2D topCapTexture, Texture2D bottomCapTexture, float screenWidth, float screenHeight) {
            this.MainTexture = mainTexture;
            this.TopCapTexture = topCapTexture;
            this.BottomCapTexture = bottomCapTexture;
            GenerateWallRectangle(screenWidth, screenHeight);
        }
        public void Update(GameTime gameTime) {
            CurrentX -= GameMechanics.GameSpeed;
        }

        /// <summary>
        /// Returns false until a layout exists. After that it is true once the right edge (CurrentX
        /// plus texture width) is more than one pixel left of the screen.
        /// </summary>
        public bool IsGone() {
            if (Rectangles == null || Rectangles.Count == 0) return false;
            return CurrentX + MainTexture.Width < -1;
        }

        public void Draw(SpriteBatch spriteBatch) {
            Rectangles.ForEach(r => {
                var drawRect = new Rectangle((int)CurrentX, r.Y,  r.Width,  r.Height);
                spriteBatch.Draw(MainTexture, drawRect, Color.White);

                // Caps sit directly above and below each segment and start xoffset pixels to its
                // left, so they overhang the shaft.
                var topTextRect  = new Rectangle(drawRect.X - xoffset, drawRect.Y - TopCapTexture.Height, TopCapTexture.Width, TopCapTexture.Height);
                var botTextRect  = new Rectangle(drawRect.X - xoffset, drawRect.Y + drawRect.Height, TopCapTexture.Width, TopCapTexture.Height);
                spriteBatch.Draw(TopCapTexture, botTextRect, Color.White);
                spriteBatch.Draw(BottomCapTexture, topTextRect, Color.White);
            });
        }

        public bool Collides(Rectangle[] rect) {
            foreach (Rectangle r in Rectangles) {
                Rectangle drawRect = new Rectangle((int)CurrentX, r.Y, r.Width, r.Height);
                // Growing the box by half a cap height at each end makes part of each cap count as
                // solid.
                drawRect.Inflate(0, (int)(TopCapTexture.Height / 2f));
                if (rect.Any(re => re.Intersects(drawRect)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Next(1, 40) yields 1 to 39. The bands 1-9, 11-19, 21-29 and 31-39 each pick a layout. A
        /// draw of 10, 20 or 30, or a band matching previousWallType, leaves go false and draws
        /// again.
        /// </summary>
        private void GenerateWallRectangle(float screenWidth, float screenHeight) {
            bool go = false;
            while (!go) {
                int a = GameMechanics.RND.Next(1, 40);
                if (a > 0 && a < 10 && previousWallType != 0) {
                    GenerateTopAndBottomWall(screenWidth, screenHeight);
                    previousWallType = 0;
                    go = true;
                }
                else if (a > 10 && a < 20 && previousWallType != 1) {
                    GenerateTopWall(screenWidth, screenHeight);
                    previousWallType = 1;
                    go = true;
                }
                else if (a > 20 && a < 30 && previousWallType != 2) {
                    GenerateBottomWall(screenWidth, screenHeight);
                    previousWallType = 2;
                    go = true;
                }
                else if (a > 30 && a < 40 && previousWallType != 3) {
                    GenerateMiddleWall(screenWidth, screenHeight);
                    previousWallType = 3;
                    go = true;
                }
            }
        }


        private void GenerateTopAndBottomWall(float screenWidth, float screenHeight) {
            CurrentX = (int)screenWidth;
            // Example with screen 800, MinGapHeight 200, caps 20 and present height 40: each wall
            // is 300 tall, so the top one spans 0-300 and the bottom one 500-800. The present area
            // starts at 320 and is 500-300-20-20-40 = 120 tall.
            float wallHeight = (screenHeight - GameMechanics.MinGapHeight) / 2;
            Rectangles.AddRange(
                new[] {
                        new Rectangle((int)CurrentX, 0, MainTexture.Width, (int)wallHeight),
                        new Rectangle((int)CurrentX, (int)(screenHeight - wallHeight), MainTexture.Width, (int)wallHeight)
                }
            );
            PresentRectangle = 
                new Rectangle((int)CurrentX, Rectangles[0].Y + Rectangles[0].Height + TopCapTexture.Height, 
                MainTexture.Width,
                (int)(Rectangles[1].Y - Rectangles[0].Height - TopCapTexture.Height - BottomCapTexture.Height - GameMechanics.PresentsHeight));
        }

        private void GenerateTopWall(float screenWidth, float screenHeight) {
            CurrentX = (int)screenWidth;
            // Three quarters of the non-gap height. With 800 and 200 the wall is 450 tall, and
            // presents can go from below its cap to one present height above the screen bottom.
            float wallHeight = (screenHeight - GameMechanics.MinGapHeight) / 4 * 3;
            Rectangles.AddRange(
                new[] {
                        new Rectangle((int)CurrentX, 0, MainTexture.Width, (int)wallHeight)
                }
            );
            PresentRectangle =
                new Rectangle((int)CurrentX, Rectangles[0].Y + Rectangles[0].Height + TopCapTexture.Height,
                MainTexture.Width,
                (int)(screenHeight - Rectangles[0].Height - TopCapTexture.Height - GameMechanics.PresentsHeight));
        }

        private void GenerateBottomWall(float screenWidth, float screenHeight) {
            CurrentX = (int)screenWidth;
            float wallHeight = (screenHeight - GameMechanics.MinGapHeight) / 4 * 3;
            Rectangles.AddRange(
                new[] {
                        new Rectangle((int)CurrentX, (int)(screenHeight - wallHeight), MainTexture.Width, (int)wallHeight)
                }
            );
            // The present area starts at AdHeight, which keeps presents out of that top band, and
            // ends one cap and one present height above the wall.
            PresentRectangle =
                new Rectangle((int)CurrentX, (int)(GameMechanics.AdHeight),
                MainTexture.Width,
                (int)(screenHeight - Rectangles[0].Height - GameMechanics.AdHeight - BottomCapTexture.Height - GameMechanics.PresentsHeight));
        }

        private void GenerateMiddleWall(float screenWidth, float screenHeight) {
            CurrentX = (int)screenWidth;
            // Example with screen 800, gap 200 and AdHeight 100: wallHeight is 125, so the segment
            // starts at 100+250 = 350 and is 250 tall, ending at 600.
            float wallHeight = (screenHeight - GameMechanics.MinGapHeight - GameMechanics.AdHeight) / 4;
            Rectangles.AddRange(
                new[] {
                        new Rectangle((int)CurrentX, (int)GameMechanics.AdHeight + (int)(wallHeight * 2) , MainTexture.Width, (int)(wallHeight * 2))
                }
            );
            // Next(1, 100) yields 1 to 99. Values 51-99 (49 of them) put the present area above
            // the segment, and 1-50 put it below.
            if (GameMechanics.RND.Next(1, 100) > 50) {
                PresentRectangle =
                    new Rectangle((int)CurrentX, (int)(GameMechanics.AdHeight),
                    MainTexture.Width,
                    (int)(Rectangles[0].Y - GameMechanics.AdHeight - BottomCapTexture.Height - GameMechanics.PresentsHeight));
            }
            else {
                int wallBottom = Rectangles[0].Bottom;
                PresentRectangle =
                    new Rectangle((int)CurrentX, wallBottom + TopCapTexture.Height,
                    MainTexture.Width,
                    (int)(screenHeight - wallBottom - TopCapTexture.Height - GameMechanics.PresentsHeight));
            }
        }
    }
}
