/*
 * Runs ComicGame frame by frame: the constructor makes the program's folder current, then runs
 * Initialize and one frame. Press holds a key for one Update and Draw and releases it for one
 * more, so edge-detecting input sees both. Story reads the private CurrentStory field by
 * reflection. Pixels copies a texture, saved as a temporary PNG, into a new Bitmap so the file can
 * be deleted.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Color = System.Drawing.Color;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ComicGame;

// The games, the keyboard and the variables are shared state: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ComicGameTests
{
    /// <summary>ComicGame as Program.Main joins it, run frame by frame in the program's folder.</summary>
    class TestGame : ComicGame.ComicGame
    {
        public TestGame()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Initialize();
            Frame();
        }

        public CgStory Story
        {
            get { return (CgStory)typeof(ComicGame.ComicGame).GetField("CurrentStory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
        }

        public void Frame()
        {
            Update(new GameTime());
            Draw(new GameTime());
        }

        public void Press(Keys key)
        {
            Keyboard.SetKey(key, true);
            Frame();
            Keyboard.SetKey(key, false);
            Frame();
        }

        public static Bitmap Pixels(Texture2D texture)
        {
            string file = Path.GetTempFileName();
            texture.Save(file, ImageFileFormat.Png);
            Bitmap pixels;
            using (Bitmap saved = new Bitmap(file))
            {
                pixels = new Bitmap(saved);
            }
            File.Delete(file);
            return pixels;
        }
    }
}
