/*
 * Runs the game for one frame through a subclass that keeps the drawn frame, then compares three
 * screen pixels with texels of the player, weapon shop and map textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace RPGTest.Tests
{
    public class GameTests
    {
        // Keeps the frame Game1.Draw leaves in the back buffer, before it is presented.
        class FrameGame : Game1
        {
            public Color[] Frame;
            protected override void Draw(GameTime gameTime)
            {
                base.Draw(gameTime);
                // Sized for the 800 by 600 back buffer whose height the test asserts; the frame is
                // row-major, so screen (x, y) sits at index y * 800 + x.
                Frame = new Color[800 * 600];
                GraphicsDevice.GetBackBufferData(Frame);
            }
        }

        static Color Pixel(Texture2D texture, int x, int y)
        {
            Color[] data = new Color[texture.Width * texture.Height];
            texture.GetData(data);
            return data[y * texture.Width + x];
        }

        [Fact]
        public void OneFrameDrawsThePlayerOverTheField()
        {
            using (FrameGame game = new FrameGame())
            {
                game.RunOneFrame();
                Assert.Equal(600, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                // Player stands at (330, 240) with origin (30, 60); the weapon shop's sprite
                // covers (420, 90) to (540, 180).
                Assert.Equal(Pixel(game.Content.Load<Texture2D>("players16"), 30, 40), game.Frame[220 * 800 + 330]);
                // Screen (480, 130) minus the sprite's corner (420, 90) gives texel (60, 40); the
                // map texel (100, 400) lands on screen (100, 400), where nothing covers it.
                Assert.Equal(Pixel(game.Content.Load<Texture2D>("weaponshop"), 60, 40), game.Frame[130 * 800 + 480]);
                Assert.Equal(Pixel(game.Content.Load<Texture2D>("map"), 100, 400), game.Frame[400 * 800 + 100]);
            }
        }
    }
}
