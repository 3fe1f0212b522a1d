/*
 * Manages the collectible presents that scroll across the screen with the walls. Initialize stores
 * the texture set and publishes the first texture's height as GameMechanics.PresentsHeight, which
 * Wall subtracts when sizing its present area. CreateNewPresent places a random texture inside
 * such an area. Update moves every present left by the game speed each frame, and Collides removes
 * a present once it is hit.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SantaRaiser.Core {
    public class Presents {
        private class PresentObject {
            public PresentObject(Vector2 position, Texture2D image) {
                this.Position = position;
                this.Image = image;
            }

            public Vector2 Position { get; set; }
            public Texture2D Image {get;set;}
        }

        private Texture2D[] _presentsTextures;
        private List<PresentObject> _presents = new List<PresentObject>();

        public Presents() {
        }

        public void Initialize(Texture2D[] presents) {
            _presentsTextures = presents;
            GameMechanics.PresentsHeight = presents[0].Height;
        }

        public void Reset() {
            _presents.Clear();
        }

        public void Update(GameTime gameTime) {
            _presents.ForEach(r => r.Position -= new Vector2(GameMechanics.GameSpeed, 0));
        }

        /// <summary>
        /// Tests each present's texture-sized box against all given rectangles and removes only the
        /// first one hit. When a frame touches two presents, one is collected now and the other on
        /// a later call.
        /// </summary>
        public bool Collides(Rectangle[] rect) {
            bool collided = false;
            PresentObject collidedPresent = null;
            foreach (var r in _presents) {
                Rectangle drawRect = new Rectangle((int)r.Position.X, (int)r.Position.Y, r.Image.Width, r.Image.Height);
                if (rect.Any(re => re.Intersects(drawRect))) {
                    collidedPresent = r;
                    collided = true;
                    break;
                }
            }
            if (collided && collidedPresent!= null)
                _presents.Remove(collidedPresent);
            return collided;
        }

        public void Draw(SpriteBatch spriteBatch) {
            _presents.ForEach(r => {
                spriteBatch.Draw(r.Image, r.Position, Color.White);
            });
        }

        public void CreateNewPresent(Rectangle rect) {
            int presentsIndex = GameMechanics.RND.Next(0, _presentsTextures.Length);
            int offset = GameMechanics.RND.Next(0, 10);
            // The present is centered horizontally in rect. Vertically, the free height is cut
            // into tenths by integer division, and offset picks 0 to 9 of them. Example: rect
            // height 300 and texture 40 give 260/10 = 26, so offset 3 puts the top 78 below
            // rect.Y.
            _presents.Add(new PresentObject(new Vector2(rect.X + (rect.Width - _presentsTextures[presentsIndex].Width) / 2f, rect.Y + (rect.Height - _presentsTextures[presentsIndex].Height) / 10 * offset), _presentsTextures[presentsIndex]));
        }
    }
}
