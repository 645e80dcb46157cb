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
    class CgBaseCondition
    {
        public string Type = "Base";

        public virtual bool CheckCondition()
        {
            return false;
        }
    }
    class CgABCondition : CgBaseCondition
    {
        public string A = "";
        public string B = "";
        public CgABCondition()
        {
            Type = "AB";
        }

    }
    class CgNotCondition : CgABCondition
    {
        public CgNotCondition()
        {
            Type = "Not";
        }
        public override bool CheckCondition()
        {
            return ComicGame.FixupString(B) != ComicGame.FixupString(A);
        }
    }
    class CgStringCondition : CgABCondition
    {
        public CgStringCondition()
        {
            Type = "String Compare";
        }
        public override bool CheckCondition()
        {
            return ComicGame.FixupString(B) == ComicGame.FixupString(A);
        }
    }
}
