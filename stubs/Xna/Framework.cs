// A stand-in for XNA Game Studio 3.1 (Microsoft.Xna.Framework), written for ComicGame from the
// project's own calls: XNA 3.1 cannot be had here. Only the members the project calls.
using System;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One = 0,
        Two,
        Three,
        Four
    }

    /// <summary>XNA 3.1's colour: PackedValue is 0xAARRGGBB.</summary>
    public struct Color
    {
        public uint PackedValue { get; set; }

        public Color(uint packedValue) : this()
        {
            PackedValue = packedValue;
        }

        public byte A { get { return (byte)(PackedValue >> 24); } }
        public byte R { get { return (byte)(PackedValue >> 16); } }
        public byte G { get { return (byte)(PackedValue >> 8); } }
        public byte B { get { return (byte)PackedValue; } }

        public static Color White { get { return new Color(0xFFFFFFFF); } }
        public static Color Black { get { return new Color(0xFF000000); } }

        internal System.Drawing.Color ToDrawing()
        {
            // Not part of XNA's Color; being internal, only the stub's own code can call it.
            return System.Drawing.Color.FromArgb((int)PackedValue);
        }
    }

    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public static Vector3 One { get { return new Vector3 { X = 1, Y = 1, Z = 1 }; } }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
