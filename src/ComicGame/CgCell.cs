/*
 * Holds one comic panel. ConstructCell draws its elements once into a shared off-screen target and
 * caches the result as a texture. Draw then shows that texture centred on a white screen, with the
 * decider's output on top. InitCellTarget must run before any Draw, since it creates the target
 * and computes Corner. Update either hands input to the Decider or, with none, moves to NextCell
 * through Owner.SetCell.
 */
using System.Collections.Generic;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input.Touch;
using TalmeLix;

namespace ComicGame
{
    class CgCell
    {
        public static RenderTarget2D CellRenderTarget;
        /// <summary>
        /// Shared by every cell, so it holds whichever cell ConstructCell built last; this is why
        /// IsRendered has to be cleared whenever the shown cell changes.
        /// </summary>
        public static Texture2D RenderedCell;
        /// <summary>
        /// Top-left position that centres the cell in the back buffer.
        /// </summary>
        public static Vector2 Corner;



        public string Name;
        public List<CgCellElement> Elements;
        public bool IsRendered;

        public CgStory Owner;

        public CgBaseDecider Decider;
        public string NextCell;

        public static void InitCellTarget(int width, int height)
        {
            CellRenderTarget = new RenderTarget2D(ComicGame.Device, width, height, 1, SurfaceFormat.Color);
            // Example: an 800 by 600 back buffer and a 400 by 300 cell give Corner (200, 150).
            Corner = new Vector2(((float)ComicGame.Device.PresentationParameters.BackBufferWidth - width)/2, ((float)ComicGame.Device.PresentationParameters.BackBufferHeight - height) / 2);
        }
        public CgCell(CgStory owner, CgCell defaults)
        {
            Owner = owner;
            Elements = new List<CgCellElement>();
            if (defaults != null)
            {

                // Only Decider and NextCell come from the default cell; Name and Elements do not.
                Decider = defaults.Decider;
                NextCell = defaults.NextCell;
            }
        }
        public void Update(GameTime time)
        {
            if (Decider != null)
            {
                Decider.Update(time);
            }
            else
            {
                bool a, b, x, y;
                // Button state is tracked in the menu decider's static PreviousState, so both
                // input paths share one record of the previous pad state; a set a moves to
                // NextCell.
                Utilities.CheckButtons(0, out a, out b, out x, out y, ref CgMenuDecider.PreviousState);

                if (a)
                {
                    Owner.SetCell(NextCell);
                }
            }
        }
        public void Draw(GameTime time)
        {
            // The cached texture is rebuilt only when this cell is not yet rendered; SetCell and
            // the menu decider clear IsRendered to force a rebuild.
            if (!IsRendered)
            {
                ConstructCell(time, ref RenderedCell);
                IsRendered = true;
            }

            ComicGame.Device.Clear(Color.White);
            ComicGame.SpriteBatch.Begin();
            ComicGame.SpriteBatch.Draw(RenderedCell, Corner, Color.White);
            ComicGame.SpriteBatch.End();

            // The decider draws after the cell texture, straight to the screen, so its output is
            // never part of the cached image.
            if (Decider != null)
            {
                Decider.Draw(time);
            }
        }
        public void ConstructCell(GameTime time, ref Texture2D texture)
        {
            ComicGame.Device.SetRenderTarget(0, CellRenderTarget);
            // Only the colour buffer is cleared, to white, before the elements draw in list order.
            ComicGame.Device.Clear(ClearOptions.Target, Color.White, 0.0f, 0);

            ComicGame.SpriteBatch.Begin();
            foreach (CgCellElement element in Elements)
            {
                element.Draw(time);
            }
            ComicGame.SpriteBatch.End();

            // The target is detached before its texture is read, so later drawing goes to the
            // screen again.
            ComicGame.Device.SetRenderTarget(0, null);

            texture = CellRenderTarget.GetTexture();
        }
        public string GetNextCell()
        {
            if (Decider != null)
            {
                return Decider.GetNextCell();
            }
            return NextCell;
        }
    }
}
