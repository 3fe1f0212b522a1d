/*
 * Draws the scrolling ground into a one-pixel-high target every frame and requires every pixel to
 * be opaque. Because the target is cleared to transparent, any seam left where tiles wrap shows up
 * as a transparent pixel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SantaRaiser.Core;
using Xunit;

namespace SantaRaiser.Tests
{
    [Collection("Engine")]
    public class ParallaxingBackgroundTests
    {
        const int ScreenWidth = 720;

        readonly EngineFixture engine;

        public ParallaxingBackgroundTests(EngineFixture engine) { this.engine = engine; }

        [Fact]
        public void TheScrollingGroundCoversTheWholeWidthWithNoSeamWhenItsTilesWrap()
        {
            engine.Run(() =>
            {
                var device = engine.Game.GraphicsDevice;
                var ground = new ParallaxingBackground();
                // The game's ground: 2.5 px a frame does not divide its 256 px tile.
                ground.Initialize(engine.Game.Content, "ground", 0, ScreenWidth, 1, -GameMechanics.GameSpeed, false, false);

                // One row the width of the screen is enough to see a horizontal gap between tiles.
                using (var target = new RenderTarget2D(device, ScreenWidth, 1))
                using (var spriteBatch = new SpriteBatch(device))
                {
                    var row = new Color[ScreenWidth];
                    // At 2.5 px a frame, 300 frames scroll 750 px, so the 256 px tile wraps
                    // repeatedly, each time at a fractional offset.
                    for (int frame = 0; frame < 300; frame++)
                    {
                        ground.Update();
                        device.SetRenderTarget(target);
                        device.Clear(Color.Transparent);
                        // Point sampling draws the texture's pixels exactly as they are.
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp);
                        ground.Draw(spriteBatch);
                        spriteBatch.End();
                        device.SetRenderTarget(null);
                        target.GetData(row);
                        // A pixel with alpha below 255 means the cleared background showed
                        // through.
                        Assert.All(row, pixel => Assert.Equal(255, pixel.A));
                    }
                }
            });
        }
    }
}
