/*
 * Defines actions a story cell can run: two write a named string or bool into the shared
 * DataCollector store, and one renders the whole story into page images. The save action starts
 * the story at its "start" cell and repeatedly updates, draws and advances the current cell with
 * GetNextCell. It composites each drawn cell into a 2-by-3 grid on an off-screen target and writes
 * each finished page as a PNG under ./Saves.
 */
using System;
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
    /// <summary>
    /// Base for cell actions; Owner is the cell that holds the action, and DoAction does nothing
    /// unless a subclass overrides it.
    /// </summary>
    class CgBaseAction
    {
        public CgCell Owner;

        public virtual void DoAction()
        {
        }
    }
    class CgSetStringAction : CgBaseAction
    {
        public string Variable;
        public string Value;

        public override void DoAction()
        {
            DataCollector.Get().SetValue(Variable, Value);
        }
    }
    class CgSetBoolAction : CgBaseAction
    {
        public string Variable;
        public bool Value;

        public override void DoAction()
        {
            DataCollector.Get().SetValue(Variable, Value);
        }
    }

    class CgSaveAction : CgBaseAction
    {
        public override void DoAction()
        {
            CgStory story = Owner.Owner;
            // Page size is the cells plus the gaps between them; with CellWidth 300 the width is
            // 2*300 + 1*25 = 625, and with CellHeight 200 the height is 3*200 + 2*25 = 650.
            int pageWidth = CellsPerPageX * (story.CellWidth) + (CellsPerPageX-1)*CellSpacing;
            int pageHeight = CellsPerPageY * (story.CellHeight) + (CellsPerPageY-1)*CellSpacing;

            PageTarget = new RenderTarget2D(ComicGame.Device, pageWidth, pageHeight, 1, SurfaceFormat.Color);
            PageDepthBuffer = new DepthStencilBuffer(ComicGame.Device, pageWidth, pageHeight, DepthFormat.Depth24);
            PageTexture = null;

            Vector2 v = Vector2.Zero;
            int pageNum = 1;
            // The cell that was current when saving began is kept as the end marker, because the
            // walk itself restarts from "start".
            CgCell startCell = story.CurrentCell;
            story.SetCell("start");

            for (int y = 0; y < CellsPerPageY; y++)
            {
                bool breakOut = false;
                for (int x = 0; x < CellsPerPageX; x++)
                {
                    GameTime time = new GameTime();
                    story.CurrentCell.Update(time);
                    story.CurrentCell.Draw(time);
                    // Advancing happens after drawing, so the image placed below is the cell just
                    // drawn, while the end check further down looks at the cell that comes next.
                    story.SetCell(story.CurrentCell.GetNextCell());

                    ComicGame.Device.SetRenderTarget(0, PageTarget);
                    DepthStencilBuffer oldBuffer = ComicGame.Device.DepthStencilBuffer;
                    ComicGame.Device.DepthStencilBuffer = PageDepthBuffer;
                    // The target is wiped on every pass, so the page built so far is redrawn from
                    // PageTexture before the new cell is added.
                    ComicGame.Device.Clear(ClearOptions.Target, Color.White, 0.0f, 0);

                    ComicGame.SpriteBatch.Begin();
                    if (PageTexture != null)
                    {
                        v.X = 0;
                        v.Y = 0;
                        ComicGame.SpriteBatch.Draw(PageTexture, v, Color.White);
                    }
                    // For x = 1, y = 2 the cell lands at (CellWidth + 25, 2*CellHeight + 50).
                    v.X = x*(story.CellWidth)+x*CellSpacing;
                    v.Y = y*(story.CellHeight)+y*CellSpacing;

                    ComicGame.SpriteBatch.Draw(CgCell.RenderedCell, v, Color.White);
                    ComicGame.SpriteBatch.End();

                    // Switching back to the back buffer before GetTexture lets the texture hold
                    // the finished composite of this pass.
                    ComicGame.Device.SetRenderTarget(0, null);

                    ComicGame.Device.DepthStencilBuffer = oldBuffer;

                    PageTexture = PageTarget.GetTexture();
                    // Reaching the end marker saves the current, possibly partly filled, page and
                    // stops both loops.
                    if (story.CurrentCell == startCell)
                    {
                        // For a story titled "Demo" this is "./Saves/Demo page 2.png" on the
                        // second page; any older file of that name is deleted first.
                        string filename = "./Saves/" + story.Title + " page " + Convert.ToString(pageNum) + ".png";
                        if (System.IO.File.Exists(filename))
                        {
                            System.IO.File.Delete(filename);
                        }
                        PageTexture.Save(filename, ImageFileFormat.Png);
                        breakOut = true;
                        break;
                    }
                    else if (x == CellsPerPageX-1 && y == CellsPerPageY-1)
                    {
                        string filename = "./Saves/" + story.Title + " page " + Convert.ToString(pageNum) + ".png";
                        if (System.IO.File.Exists(filename))
                        {
                            System.IO.File.Delete(filename);
                        }
                        PageTexture.Save(filename, ImageFileFormat.Png);
                        // A full page is saved and a blank one begun: x becomes -1 so the loop's
                        // x++ brings it to 0, and y is reset to 0 inside the inner loop, so the
                        // outer loop restarts at the first row.
                        PageTexture = null;
                        x = -1;
                        y = 0;
                        pageNum++;
                    }
                }
                if (breakOut)
                {
                    break;
                }
            }
        }

        static RenderTarget2D PageTarget = null;
        static DepthStencilBuffer PageDepthBuffer = null;
        static Texture2D PageTexture = null;

        /// <summary>
        /// Layout of a page: a grid of 2 columns by 3 rows with 25 pixels between cells.
        /// </summary>
        static int CellSpacing = 25;
        static int CellsPerPageX = 2;
        static int CellsPerPageY = 3;
    }
}
