// A stand-in for XNA Game Studio 3.1's Game: Run opens a Windows Forms window the size of the
// back buffer and, about 60 times a second, calls Update then Draw and shows the back buffer.
using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Run reads the device's back buffer size, so a GraphicsDeviceManager must be built before it.
    /// Window key events reach Keyboard through ToKey, and Exit stops Draw and closes the form.
    /// GameTime holds no time here, unlike XNA's.
    /// </summary>
    public class GameTime
    {
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            game.GraphicsDevice = new GraphicsDevice(800, 600);
        }
    }

    public class Game : IDisposable
    {
        private Form Window;
        private bool Exiting;

        public Game()
        {
            Content = new ContentManager();
        }

        public ContentManager Content { get; private set; }
        public GraphicsDevice GraphicsDevice { get; internal set; }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        public void Run()
        {
            Initialize();
            PresentationParameters size = GraphicsDevice.PresentationParameters;
            using (Window = new Form())
            using (Timer timer = new Timer())
            {
                Window.Text = GetType().Name;
                Window.ClientSize = new System.Drawing.Size(size.BackBufferWidth, size.BackBufferHeight);
                Window.FormBorderStyle = FormBorderStyle.FixedSingle;
                Window.KeyDown += (sender, e) => Keyboard.SetKey(ToKey(e.KeyCode), true);
                Window.KeyUp += (sender, e) => Keyboard.SetKey(ToKey(e.KeyCode), false);
                Window.Paint += (sender, e) => e.Graphics.DrawImageUnscaled(GraphicsDevice.BackBuffer, 0, 0);
                timer.Interval = 16;
                timer.Tick += (sender, e) => Tick();
                timer.Start();
                if (!Exiting)
                {
                    Application.Run(Window);
                }
            }
            UnloadContent();
        }

        private void Tick()
        {
            GameTime time = new GameTime();
            Update(time);
            if (!Exiting)
            {
                Draw(time);
                Window.Invalidate();
            }
        }

        private static Keys ToKey(System.Windows.Forms.Keys code)
        {
            return code == System.Windows.Forms.Keys.ControlKey ? Keys.LeftControl : (Keys)(int)code;
        }

        public void Exit()
        {
            Exiting = true;
            if (Window != null)
            {
                Window.Close();
            }
        }

        /// <summary>
        /// Does nothing here, unlike XNA's Game, which releases its graphics device and content
        /// when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
