/*
 * Base for the drawable parts of a cell, each holding a name, a rectangle, an owning cell and the
 * conditions that gate its drawing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace ComicGame
{
    class CgCellElement
    {
		public string Name;
        public Rectangle Rect;
        public CgCell Owner;
		public List<CgBaseCondition> Conditions;
		
		public CgCellElement()
		{
			Conditions = new List<CgBaseCondition>();
		}

		public virtual void Draw(GameTime time) { }

		/// <summary>
		/// True only if every condition passes; it stops at the first failure, and an empty or null
		/// list counts as passing.
		/// </summary>
		public bool CheckConditions()
		{
            if (Conditions != null)
            {
                foreach (var condition in Conditions)
                {
                    if (!condition.CheckCondition())
                        return false;
                }
            }
            return true;
		}
    }
}
