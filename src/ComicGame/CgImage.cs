/*
 * Image element that copies its name, rectangle and texture from an optional template and draws
 * the texture untinted, stretched to its rectangle, when all its conditions pass.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace ComicGame
{
    class CgImage: CgCellElement
    {
		public Texture2D Texture;

		public CgImage(CgCell owner, CgImage defaults)
		{
			Owner = owner;
			if (defaults != null)
			{
				Name = defaults.Name;
				Rect = defaults.Rect;
				Texture = defaults.Texture;
			}
		}

		public override void Draw(GameTime time)
		{
			if (CheckConditions())
				ComicGame.SpriteBatch.Draw(Texture, Rect, Color.White);
		}
	}
}
