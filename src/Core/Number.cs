/*
 * Draws a non-negative integer using one texture per decimal digit, loaded from content assets
 * named "0" to "9". Initialize must run before Height or Draw, and later calls to it return early.
 * Draw lays the digit sprites out left to right with a fixed scaled gap, aligned horizontally
 * inside a rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;

namespace SantaRaiser.Core {
    public static class Number {
        static Dictionary<string, Texture2D> textures;

        public enum Alignment {
            Left,Center,Right
        }

        const int padding = 5;

        /// <summary>
        /// The "0" texture's height serves as the row height for all digits.
        /// </summary>
        public static int Height { get { return textures["0"].Height; } }

        public static void Initialize(ContentManager content) {
            if (textures != null) return;
            textures = new Dictionary<string, Texture2D>();
            Enumerable.Range(0, 10).Select(x => x.ToString()).ToList().ForEach(x => textures.Add(x, content.Load<Texture2D>(x)));
        }

        /// <summary>
        /// Total width is the scaled digit widths plus one scaled gap between neighbours. For 42
        /// with 20-pixel digits at scale 2: 40+40+5*2 = 90, so Center starts 45 left of the rect's
        /// center and Right starts 90 left of its right edge. Vertically only rect.Top is used.
        /// Only digit textures exist, so only non-negative numbers can be drawn.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch, int number, Alignment alignment, Rectangle rect, int scale = 1) {
            var str = number.ToString().ToCharArray().Select(n => n.ToString());
            var drawList = str.Select(n => textures[n]).ToList();

            int w = drawList.Sum(n => n.Width * scale) + (drawList.Count - 1) * padding * scale;

            int x = rect.Left;
            if (alignment == Alignment.Right)
                x = rect.Right - w;
            else if (alignment == Alignment.Center)
                x = rect.Center.X - w/2;

            int y = rect.Top;


            Rectangle drawRect = new Rectangle(x,y, 0,0);

            drawList.ForEach(i => {
                drawRect.X = x;
                drawRect.Width = i.Width * scale;
                drawRect.Height = i.Height *scale;
                spriteBatch.Draw(
            i,
            sourceRectangle: null,
            destinationRectangle: drawRect,
            rotation: 0,
            origin: Vector2.Zero,
            color:  Color.Red,
            effects: SpriteEffects.None,
            layerDepth: 0);

                    spriteBatch.Draw(i,drawRect,Color.Red);
                    x += (i.Width * scale + padding * scale);
            });
        }
    }
}
