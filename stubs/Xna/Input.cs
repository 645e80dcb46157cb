// A stand-in for XNA Game Studio 3.1's Microsoft.Xna.Framework.Input: the keyboard is the game
// window's (Keyboard.SetKey feeds it); there is no gamepad on these machines, so every GamePad
// answers disconnected with nothing pressed.
namespace Microsoft.Xna.Framework.Input
{
    /// <summary>The keys the project reads, with XNA's (and Windows') key codes.</summary>
    public enum Keys
    {
        Enter = 13,
        Escape = 27,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        A = 65,
        B = 66,
        X = 88,
        Y = 89,
        LeftControl = 162,
        RightControl = 163
    }

    public enum ButtonState
    {
        Released = 0,
        Pressed = 1
    }

    public struct KeyboardState
    {
        private bool[] Down;

        internal KeyboardState(bool[] down)
        {
            Down = down;
        }

        public bool IsKeyDown(Keys key)
        {
            return Down[(int)key & 0xFF];
        }
    }

    public static class Keyboard
    {
        private static readonly bool[] Down = new bool[256];

        public static KeyboardState GetState()
        {
            lock (Down)
            {
                return new KeyboardState((bool[])Down.Clone());
            }
        }

        /// <summary>Presses (isDown true) or releases a key: the game window's key events come here.</summary>
        public static void SetKey(Keys key, bool isDown)
        {
            lock (Down)
            {
                Down[(int)key & 0xFF] = isDown;
            }
        }
    }

    public struct GamePadButtons
    {
        public ButtonState A { get; }
        public ButtonState B { get; }
        public ButtonState X { get; }
        public ButtonState Y { get; }
        public ButtonState Start { get; }
        public ButtonState Back { get; }
        public ButtonState LeftShoulder { get; }
        public ButtonState RightShoulder { get; }
    }

    public struct GamePadDPad
    {
        public ButtonState Left { get; }
        public ButtonState Right { get; }
        public ButtonState Up { get; }
        public ButtonState Down { get; }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; }
    }

    public struct GamePadState
    {
        public bool IsConnected { get; }
        public GamePadButtons Buttons { get; }
        public GamePadDPad DPad { get; }
        public GamePadThumbSticks ThumbSticks { get; }
    }

    public static class GamePad
    {
        /// <summary>
        /// Always a default state, disconnected with every button Released, unlike XNA, which reads
        /// the controller.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState();
        }
    }
}
