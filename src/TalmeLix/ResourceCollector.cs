/*
 * Provides one lazily created, process-wide texture cache keyed by the content name or file path
 * used to load each texture, so each texture is loaded once and then shared.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace TalmeLix
{
    public class ResourceCollector
    {
        private static ResourceCollector Self;

        private Dictionary<string, Texture2D> TexData;
        private ContentManager Content;
        private GraphicsDevice Device;


        private ResourceCollector() { }
        public static ResourceCollector Get()
        {
            if (Self == null)
            {
                Self = new ResourceCollector();
            }
            return Self;
        }

        /// <summary>
        /// Must run before any texture request, since it creates the cache dictionary; calling it
        /// again starts an empty cache.
        /// </summary>
        public void LoadContent(ContentManager content, GraphicsDevice device)
        {
            Content = content;
            Device = device;
            TexData = new Dictionary<string, Texture2D>();
        }

        public Texture2D GetTexture(string contentName)
        {
            if (!IsTextureLoaded(contentName))
            {
                TexData[contentName] = Content.Load<Texture2D>(contentName);
            }
            return TexData[contentName];
        }
        public Texture2D GetTextureFromFile(string filename)
        {
            if (!IsTextureLoaded(filename))
            {
                // Content names and file paths share one dictionary, so a path equal to a content
                // name returns whatever was stored under it first.
                TexData[filename] = Utilities.BitmapToTex2D(filename, Device);
            }
            return TexData[filename];
        }
        public bool IsTextureLoaded(string resourceName)
        {
            return TexData.ContainsKey(resourceName);
        }
    }
}
