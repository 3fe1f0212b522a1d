using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SantaRaiser.Core
{
    /// <summary>
    /// A horizontally tiled strip that moves a fixed number of pixels each frame. A tile leaving
    /// one side jumps to the other, so the strip never ends.
    /// </summary>
    public class ParallaxingBackground
    {
        Texture2D texture;

        Vector2[] positions;

        float speed;

        Vector2 scale = new Vector2(1, 1);

        public ParallaxingBackground() { }

        public void Initialize(ContentManager content, string texturePath, int y, int screenWidth, int screenHeight, float speed, bool shouldFill = true, bool subtractTextureHeight = false)
        {
            texture = content.Load<Texture2D>(texturePath);

            if (subtractTextureHeight)
            {
                //Some graphics have imagespace for subtracting that space from the visible textureHeight
                //Can be used to move the graphics "y" to the correct level
                y -= texture.Height;
            }

            //Calculate the scale if the graphics should expand the screen
            float localScale = shouldFill ? ((screenHeight - y) / (float)texture.Height) : 1;
            // Every caller passes shouldFill false, so the scale stays 1.
            scale = new Vector2(localScale, localScale);

            this.speed = speed;

            //Get the amount of graphics to cover the screenWidth
            //We need one more that we need to run through all the positions at the x'speed axix
            positions = new Vector2[(int)(screenWidth / (texture.Width * localScale)) + 2];

            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = new Vector2(i * texture.Width * localScale, y);
            }
        }

        public void Update()
        {
            for (int i = 0; i < positions.Length; i++)
            {
                // Speed is pixels per frame, not per millisecond, so the scroll rate follows the
                // frame rate.
                positions[i].X += speed;

                //Updates the graphic at the far left of the screen to the far right
                if (speed <= 0)
                {
                    if (positions[i].X <= -texture.Width * scale.X)
                    {
                        // The tile moves to the last slot, one tile width past the end of the
                        // others.
                        positions[i].X += texture.Width * scale.X * positions.Length;
                    }
                }
                else
                    //Moving the graphics to the right in the screen so update all graphics that are off screen and move them to far left
                    if (positions[i].X >= texture.Width * scale.X * (positions.Length - 1))
                {
                    positions[i].X -= texture.Width * scale.X * positions.Length;
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                // Drawn with the same scale used to space the tiles, so neighbouring tiles meet
                // edge to edge.
                spriteBatch.Draw(texture, positions[i], null, Color.White, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
            }
        }
    }
}
