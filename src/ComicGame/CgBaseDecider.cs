/*
 * Default decider tied to a CgCell: Update and Draw do nothing, and GetNextCell returns an empty
 * string.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace ComicGame
{
    class CgBaseDecider
    {
        public CgCell Owner;

        public virtual void Update(GameTime time) { }
        public virtual void Draw(GameTime time) { }
        public virtual string GetNextCell() { return ""; }
    }
}
