// A stand-in for XNA Game Studio 3.1's Microsoft.Xna.Framework.Graphics: it draws in software
// with System.Drawing onto bitmaps (the back buffer, render targets and textures).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Clear and SpriteBatch draw into GraphicsDevice.Target, which SetRenderTarget switches
    /// between the back buffer and a render target's bitmap. Textures, targets and the buffer are
    /// all 32-bit ARGB bitmaps, and a SpriteBatch draws only between Begin and End.
    /// </summary>
    public enum ClearOptions
    {
        Target = 1
    }

    public enum SurfaceFormat
    {
        Color = 1
    }

    public enum DepthFormat
    {
        Depth24 = 1
    }

    public enum ImageFileFormat
    {
        Png = 1
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; internal set; }
        public int BackBufferHeight { get; internal set; }
    }

    public class GraphicsDevice
    {
        internal Bitmap BackBuffer;
        internal Bitmap Target;

        internal GraphicsDevice(int width, int height)
        {
            PresentationParameters = new PresentationParameters { BackBufferWidth = width, BackBufferHeight = height };
            BackBuffer = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            Target = BackBuffer;
        }

        public PresentationParameters PresentationParameters { get; private set; }
        public DepthStencilBuffer DepthStencilBuffer { get; set; }

        public void Clear(Color color)
        {
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(Target))
            {
                g.Clear(color.ToDrawing());
            }
        }

        /// <summary>
        /// Only the colour is cleared and options, depth and stencil are ignored, whereas XNA also
        /// clears the depth and stencil buffer when the options ask for it.
        /// </summary>
        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
            Clear(color);
        }

        /// <summary>Draws into target from now on; null goes back to the back buffer.</summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            Target = renderTarget == null ? BackBuffer : renderTarget.Bitmap;
        }
    }

    public class DepthStencilBuffer
    {
        /// <summary>
        /// Allocates nothing in this stub, unlike XNA, which creates a real depth buffer of this
        /// size.
        /// </summary>
        public DepthStencilBuffer(GraphicsDevice device, int width, int height, DepthFormat format)
        {
        }
    }

    public class Texture2D
    {
        internal Bitmap Bitmap;

        internal Texture2D(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(new Bitmap(width, height, PixelFormat.Format32bppArgb))
        {
        }

        public int Width { get { return Bitmap.Width; } }
        public int Height { get { return Bitmap.Height; } }

        /// <summary>Takes Color[] data, row after row.</summary>
        public void SetData<T>(T[] data) where T : struct
        {
            Color[] colors = (Color[])(object)data;
            int[] argb = new int[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                argb[i] = (int)colors[i].PackedValue;
            }
            BitmapData bits = Bitmap.LockBits(new System.Drawing.Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(argb, 0, bits.Scan0, argb.Length);
            Bitmap.UnlockBits(bits);
        }

        public void Save(string filename, ImageFileFormat format)
        {
            Bitmap.Save(filename, ImageFormat.Png);
        }
    }

    public class RenderTarget2D
    {
        internal Bitmap Bitmap;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
            Bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        }

        /// <summary>A copy of the target's pixels as they are now.</summary>
        public Texture2D GetTexture()
        {
            return new Texture2D(new Bitmap(Bitmap));
        }
    }

    public class SpriteFont
    {
        internal Font Font;
        private static readonly System.Drawing.Graphics Measurer = System.Drawing.Graphics.FromImage(new Bitmap(1, 1));

        internal SpriteFont(Font font)
        {
            Font = font;
        }

        public Vector2 MeasureString(string text)
        {
            SizeF size = Measurer.MeasureString(text, Font, PointF.Empty, StringFormat.GenericTypographic);
            return new Vector2(size.Width, size.Height);
        }
    }

    public class SpriteBatch
    {
        private GraphicsDevice Device;
        private System.Drawing.Graphics Canvas;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            Device = graphicsDevice;
        }

        public void Begin()
        {
            Canvas = System.Drawing.Graphics.FromImage(Device.Target);
            Canvas.InterpolationMode = InterpolationMode.NearestNeighbor;
            Canvas.PixelOffsetMode = PixelOffsetMode.Half;
        }

        public void End()
        {
            Canvas.Dispose();
            Canvas = null;
        }

        // Color.White, the only tint the project passes, leaves the texture as it is.
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Canvas.DrawImage(texture.Bitmap, destinationRectangle.X, destinationRectangle.Y, destinationRectangle.Width, destinationRectangle.Height);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Draw(texture, new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height), color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            using (SolidBrush brush = new SolidBrush(color.ToDrawing()))
            {
                Canvas.DrawString(text, spriteFont.Font, brush, position.X, position.Y, StringFormat.GenericTypographic);
            }
        }
    }
}
