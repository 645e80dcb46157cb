/*
 * Draws a bordered white box with black text inside a comic cell, and can copy its name, rectangle
 * and text from a template box. Draw splits Text on newlines and centres each line horizontally in
 * Rect, using the font on the owner's owner to measure it. Lines step down by the shared
 * LineSpacing. The border is drawn with that same owner's border texture, whose width sets the
 * border thickness.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace ComicGame
{
    class CgTextBox: CgCellElement
    {
        #region Fields
        public string Text;
		private Rectangle SourceRect;
		private Rectangle DestRect;
		private Vector2 DestPos;

        /// <summary>
        /// Static, so one value sets the spacing for every text box, and the first line sits one
        /// full spacing below the top of Rect.
        /// </summary>
        public static float LineSpacing = 20f;
        #endregion

		/// <summary>
		/// With a null template, Name, Rect and Text keep their default values.
		/// </summary>
		public CgTextBox(CgCell owner, CgTextBox defaults)
		{
			Owner = owner;
			if (defaults != null)
			{
				Name = defaults.Name;
				Rect = defaults.Rect;
				Text = defaults.Text;
			}
		}

        #region Draw Functions
        public override void Draw(GameTime time)
        {
            if (CheckConditions())
            {
                DrawBorder(Rect, Color.White);
                string[] lines = Text.Split('\n');
                for (int i = 0; i < lines.Count(); i++)
                {
                    string line = ComicGame.FixupString(lines[i]);
                    Vector2 size = Owner.Owner.Font.MeasureString(line);
                    // Centres the line, e.g. Rect.X 100, width 200 and a 50-pixel line give 100 +
                    // 75 = 175; Floor keeps the start on a whole pixel.
                    DestPos.X = (float)Math.Floor(Rect.X + (Rect.Width - size.X) / 2);
                    DestPos.Y = Rect.Y + (i + 1) * LineSpacing;

                    ComicGame.SpriteBatch.DrawString(Owner.Owner.Font, line, DestPos, Color.Black);
                }
            }
        }

		public void DrawBorder(Rectangle rect, Color color)
		{
			Texture2D tex = Owner.Owner.BorderTex;
			// The texture's width is the border thickness; the four strips are top, bottom, left
			// and right, and they overlap at the corners.
			int t = tex.Width;
			ComicGame.SpriteBatch.Draw(tex, new Rectangle(rect.X, rect.Y, rect.Width, t), color);
			ComicGame.SpriteBatch.Draw(tex, new Rectangle(rect.X, rect.Y + rect.Height - t, rect.Width, t), color);
			ComicGame.SpriteBatch.Draw(tex, new Rectangle(rect.X, rect.Y, t, rect.Height), color);
			ComicGame.SpriteBatch.Draw(tex, new Rectangle(rect.X + rect.Width - t, rect.Y, t, rect.Height), color);
		}
        #endregion
    }
}
