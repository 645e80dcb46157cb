/*
 * Checks TalmeLix pieces on their own: DataCollector variables and their save file, the
 * ResourceCollector texture cache, Utilities' colour packing and bitmap loading, and the edge
 * detection that turns the stub keyboard into button reports. DataCollector and ResourceCollector
 * are single shared objects got through Get.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TalmeLix;
using Xunit;

namespace ComicGameTests
{
    public class LibraryTests
    {
        [Fact]
        public void VariablesHaveDefaultsAndAreSavedLoadedAndReset()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Savegame.xml");
            DataCollector data = DataCollector.Get();
            data.ResetData();
            // Variables never set read as an empty string, false or 0.
            Assert.Equal("", data.GetString("name"));
            Assert.False(data.GetBool("brave"));
            Assert.Equal(0, data.GetInt("coins"));

            data.SetValue("name", "Ann");
            data.SetValue("brave", true);
            data.SetValue("coins", 41);
            data.Increment("coins");
            // Incrementing an unset name still leaves it reading 0.
            data.Increment("unknown");
            Assert.Equal(42, data.GetInt("coins"));
            Assert.Equal(0, data.GetInt("unknown"));

            Assert.True(data.SaveData());
            Assert.True(File.Exists(file));
            // Coins is changed after saving, and LoadContent brings back the saved 42, so
            // LoadContent reads Savegame.xml.
            data.SetValue("coins", 7);
            data.LoadContent();
            Assert.Equal("Ann", data.GetString("name"));
            Assert.True(data.GetBool("brave"));
            Assert.Equal(42, data.GetInt("coins"));

            // ResetData also deletes the file, after which LoadData reports false.
            data.ResetData();
            Assert.False(File.Exists(file));
            Assert.Equal("", data.GetString("name"));
            Assert.False(data.LoadData());
        }

        [Fact]
        public void TexturesAreLoadedOnceAndHandedOutAgain()
        {
            TestGame game = new TestGame();
            ResourceCollector resources = ResourceCollector.Get();
            // The collector needs the game's ContentManager and GraphicsDevice before any texture
            // is asked for.
            resources.LoadContent(game.Content, game.GraphicsDevice);
            string file = "Content/Stories/Hero.png";

            // GetTextureFromFile takes a file path relative to the folder TestGame made current.
            // It hands the same object out again.
            Assert.False(resources.IsTextureLoaded(file));
            Texture2D hero = resources.GetTextureFromFile(file);
            Assert.True(resources.IsTextureLoaded(file));
            Assert.Same(hero, resources.GetTextureFromFile(file));
            Assert.Equal(60, hero.Width);
            Assert.Equal(100, hero.Height);

            Assert.False(resources.IsTextureLoaded("Base/DefaultPointer"));
            // GetTexture takes a content asset name and reads it through the ContentManager.
            Texture2D pointer = resources.GetTexture("Base/DefaultPointer");
            Assert.Same(pointer, resources.GetTexture("Base/DefaultPointer"));
            Assert.Equal(16, pointer.Width);
        }

        [Fact]
        public void ColoursArePackedAsXnaDoes()
        {
            Color color = Color.Black;
            // Arguments are red, green, blue and alpha from 0 to 1, each times 255 with the
            // fraction dropped. So 0.5 gives 0x7F (127.5 to 127) and 0.2 gives 0x33.
            Utilities.BuildColor(1f, 0.5f, 0f, 0.2f, ref color);
            Assert.Equal(0x33FF7F00u, color.PackedValue);

            // Each part is clamped to 0..1 first, so 2 gives FF and -1 gives 00, and alpha is
            // full.
            color = Utilities.Vec3ToColor(new Vector3 { X = 2f, Y = -1f, Z = 0.2f });
            Assert.Equal(0xFFFF0033u, color.PackedValue);
            Vector3 back = Utilities.ColorToVec3(color);
            Assert.Equal(1f, back.X);
            Assert.Equal(0f, back.Y);
            Assert.Equal(0.2f, back.Z, 3);
        }

        [Fact]
        public void BitmapToTex2DKeepsEveryPixel()
        {
            // One opaque pixel and one with alpha 51 check that loading keeps each colour
            // unchanged alongside its alpha.
            string file = Path.GetTempFileName();
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(2, 1))
            {
                bitmap.SetPixel(0, 0, System.Drawing.Color.FromArgb(255, 10, 20, 30));
                bitmap.SetPixel(1, 0, System.Drawing.Color.FromArgb(51, 200, 100, 50));
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            Texture2D texture = Utilities.BitmapToTex2D(file, new TestGame().GraphicsDevice);

            System.Drawing.Bitmap pixels = TestGame.Pixels(texture);
            Assert.Equal(System.Drawing.Color.FromArgb(255, 10, 20, 30).ToArgb(), pixels.GetPixel(0, 0).ToArgb());
            Assert.Equal(System.Drawing.Color.FromArgb(51, 200, 100, 50).ToArgb(), pixels.GetPixel(1, 0).ToArgb());
        }

        [Fact]
        public void ButtonsReportOnceAPressAndAHeldArrowRepeats()
        {
            Utilities.PadState state = new Utilities.PadState();
            state.Reset();
            bool a, b, x, y, left, right, up, down, start, back, lb, rb;

            // A key already held at the first check after Reset doesn't count; it must be seen
            // released first.
            Keyboard.SetKey(Keys.A, true);
            Utilities.CheckButtons(0, out a, out b, out x, out y, ref state);
            Assert.False(a);
            Keyboard.SetKey(Keys.A, false);
            Utilities.CheckButtons(0, out a, out b, out x, out y, ref state);
            // A press reports true on the first check that sees it and false on the next while
            // still held.
            Keyboard.SetKey(Keys.A, true);
            Utilities.CheckButtons(0, out a, out b, out x, out y, ref state);
            Assert.True(a);
            Utilities.CheckButtons(0, out a, out b, out x, out y, ref state);
            Keyboard.SetKey(Keys.A, false);
            Assert.False(a);

            Utilities.CheckExtraButtons(0, out start, out back, out lb, out rb, ref state);
            Keyboard.SetKey(Keys.Enter, true);
            Utilities.CheckExtraButtons(0, out start, out back, out lb, out rb, ref state);
            Assert.True(start);
            Utilities.CheckExtraButtons(0, out start, out back, out lb, out rb, ref state);
            Keyboard.SetKey(Keys.Enter, false);
            Assert.False(start);

            // Arrows differ: a held Down reports at once after Reset. It then reports exactly once
            // more within twelve checks, but not on the very next check.
            Keyboard.SetKey(Keys.Down, true);
            Utilities.CheckDirections(0, out left, out right, out up, out down, ref state);
            Assert.True(down);
            Assert.False(up || left || right);
            int repeats = 0;
            for (int i = 0; i < 12; i++)
            {
                Utilities.CheckDirections(0, out left, out right, out up, out down, ref state);
                if (down)
                    repeats++;
                if (i == 0)
                    Assert.False(down);
            }
            Keyboard.SetKey(Keys.Down, false);
            Assert.Equal(1, repeats);
        }
    }
}
