// A stand-in for XNA Game Studio 3.1's content and storage: ContentManager reads a font
// description (.spritefont XML) or a .png in place of XNA's built .xnb files.
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        internal ContentManager()
        {
            RootDirectory = "";
        }

        public string RootDirectory { get; set; }

        /// <summary>Loads RootDirectory/assetName.spritefont as a SpriteFont or RootDirectory/assetName.png as a Texture2D.</summary>
        public T Load<T>(string assetName)
        {
            string path = Path.Combine(RootDirectory, assetName.Replace('\\', '/'));
            if (typeof(T) == typeof(Texture2D))
            {
                using (Bitmap file = new Bitmap(path + ".png"))
                {
                    return (T)(object)new Texture2D(new Bitmap(file));
                }
            }
            if (typeof(T) == typeof(SpriteFont))
            {
                XmlDocument description = new XmlDocument();
                description.Load(path + ".spritefont");
                string name = description.SelectSingleNode("//FontName").InnerText;
                float size = Convert.ToSingle(description.SelectSingleNode("//Size").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), description.SelectSingleNode("//Style").InnerText);
                return (T)(object)new SpriteFont(new Font(name, size, style, GraphicsUnit.Point));
            }
            throw new NotSupportedException("The stand-in loads no " + typeof(T).Name);
        }
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        /// <summary>The folder of the running program.</summary>
        public static string TitleLocation
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}

// The project names these namespaces in its using lines and uses nothing from them.
namespace Microsoft.Xna.Framework.Audio
{
    internal class NothingUsed { }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    internal class NothingUsed { }
}

namespace Microsoft.Xna.Framework.Media
{
    internal class NothingUsed { }
}

namespace Microsoft.Xna.Framework.Input.Touch
{
    internal class NothingUsed { }
}
