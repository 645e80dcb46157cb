/*
 * Holds helpers for packing colours, turning a bitmap file into a texture and polling input that
 * fires once per press. Each Check method reads one gamepad (players 1 to 4) or all four (player
 * 0), plus fixed keyboard keys. It compares the result with the PadState passed by ref and writes
 * the new state back, so a caller must pass the same PadState every frame. CheckDirections also
 * keeps fractional movement in fX and fY, so a held direction repeats at a rate set by
 * CursorSpeed.
 */
using System;
using System.Media;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalmeLix
{
	public class Utilities
	{
		/// <summary>
		/// Packs alpha into the top byte, then red, green and blue, e.g. red 1, rest 0, alpha 1
		/// gives 255*16777216 + 255*65536. Inputs are taken as 0 to 1.
		/// </summary>
		public static void BuildColor(float red, float green, float blue, float alpha, ref Color dest)
		{
			dest.PackedValue = (uint)
				(
				(((byte)(red * 255)) * 65536) +
				((byte)(green * 255)) * 256 +
				((byte)(blue * 255)) +
				((byte)(alpha * 255)) * 16777216);
		}

		/// <summary>
		/// Alpha is dropped; each channel becomes 0 to 1.
		/// </summary>
		public static void ColorToVec3(Color input, ref Vector3 output)
		{
			output.X = (float)input.R / 255;
			output.Y = (float)input.G / 255;
			output.Z = (float)input.B / 255;
		}

		public static Vector3 ColorToVec3(Color input)
		{
			Vector3 output = Vector3.One;
			ColorToVec3(input, ref output);
			return output;
		}

		public static void Vec3ToColor(Vector3 input, ref Color output)
		{
			// Clamps to 0..1 before packing, e.g. (1.5, 0.5, -2) becomes (1, 0.5, 0) and then
			// bytes 255, 127, 0, because the byte cast truncates 127.5. Alpha is always 1, so the
			// result is opaque.
			float red = Math.Max(Math.Min(input.X, 1), 0);
			float gre = Math.Max(Math.Min(input.Y, 1), 0);
			float blu = Math.Max(Math.Min(input.Z, 1), 0);
			BuildColor(red, gre, blu, 1, ref output);
		}

		public static Color Vec3ToColor(Vector3 input)
		{
			Color output = Color.White;
			Vec3ToColor(input, ref output);
			return output;
		}

		public static Texture2D BitmapToTex2D(string fileName, GraphicsDevice device)
		{
			System.Drawing.Bitmap bm = new System.Drawing.Bitmap(fileName, true);

			// Fills pixels row by row at index y * Width + x, packed in the same layout as
			// BuildColor.
			Color[] data = new Color[bm.Height * bm.Width];
			int x, y;
			System.Drawing.Color curPixel;

			for (y = 0; y < bm.Height; y++)
			{
				for (x = 0; x < bm.Width; x++)
				{
					curPixel = bm.GetPixel(x, y);
					data[y * bm.Width + x].PackedValue = (uint)
					(
						(curPixel.R * 65536) +
						(curPixel.G * 256) +
						(curPixel.B) +
						(curPixel.A * 16777216));
				}
			}

			Texture2D tex = new Texture2D(device, bm.Width, bm.Height);
			tex.SetData<Color>(data);

			return tex;
		}

		public struct PadState
		{
			public bool A;
			public bool B;
			public bool X;
			public bool Y;
			public bool Start;
			public bool Back;
			public bool LB;
			public bool RB;
			public bool Left;
			public bool Right;
			public bool Up;
			public bool Down;
			public float fX;
			public float fY;
			public float CursorSpeed;

			public void Reset()
			{
				// Buttons start as held, so a button already down at reset does not count as a new
				// press. CursorSpeed 0.1 makes a fully held stick repeat about every ten calls
				// after its first step.
				A = B = X = Y = Start = Back = LB = RB = true;
				Left = Right = Up = Down = false;
				fX = fY = 0f;
				CursorSpeed = 0.1f;
			}
		}

		public static void CheckButtons(int Player, out bool A, out bool B, out bool X, out bool Y, ref PadState PreviousState)
		{
			bool ARaw = false;
			bool BRaw = false;
			bool XRaw = false;
			bool YRaw = false;

			// i runs from 1 to 4 and maps to PlayerIndex i - 1; player 0 reads every connected
			// pad.
			for (int i = 1; i < 5; i++)
			{
				if (Player == i || Player == 0)
				{
					GamePadState state = GamePad.GetState((PlayerIndex)i - 1);
					if (state.IsConnected)
					{
						ARaw |= GamePad.GetState((PlayerIndex)i-1).Buttons.A == ButtonState.Pressed;
						BRaw |= GamePad.GetState((PlayerIndex)i-1).Buttons.B == ButtonState.Pressed;
						XRaw |= GamePad.GetState((PlayerIndex)i-1).Buttons.X == ButtonState.Pressed;
						YRaw |= GamePad.GetState((PlayerIndex)i-1).Buttons.Y == ButtonState.Pressed;
					}
				}
			}

			// Keyboard keys count for any player value.
			ARaw |= Keyboard.GetState().IsKeyDown(Keys.A);
			BRaw |= Keyboard.GetState().IsKeyDown(Keys.B);
			XRaw |= Keyboard.GetState().IsKeyDown(Keys.X);
			YRaw |= Keyboard.GetState().IsKeyDown(Keys.Y);

			// True only when the button goes from up to down between calls; the raw state is saved
			// for the next call.
			A = ARaw && !PreviousState.A;
			B = BRaw && !PreviousState.B;
			X = XRaw && !PreviousState.X;
			Y = YRaw && !PreviousState.Y;

			PreviousState.A = ARaw;
			PreviousState.B = BRaw;
			PreviousState.X = XRaw;
			PreviousState.Y = YRaw;
		}

		public static void CheckExtraButtons(int player, out bool start, out bool back, out bool leftBumper, out bool rightBumper, ref PadState PreviousState)
		{
			bool startRaw = false;
			bool backRaw = false;
			bool lbRaw = false;
			bool rbRaw = false;

			for (int i = 1; i < 5; i++)
			{
				if (player == i || player == 0)
				{
					GamePadState state = GamePad.GetState((PlayerIndex)i - 1);
					if (state.IsConnected)
					{
						startRaw |= GamePad.GetState((PlayerIndex)i - 1).Buttons.Start == ButtonState.Pressed;
						backRaw |= GamePad.GetState((PlayerIndex)i - 1).Buttons.Back == ButtonState.Pressed;
						lbRaw |= GamePad.GetState((PlayerIndex)i - 1).Buttons.LeftShoulder == ButtonState.Pressed;
						rbRaw |= GamePad.GetState((PlayerIndex)i - 1).Buttons.RightShoulder == ButtonState.Pressed;
					}
				}
			}

			// Enter, Escape and the left and right Control keys stand in for Start, Back and the
			// bumpers.
			startRaw |= Keyboard.GetState().IsKeyDown(Keys.Enter);
			backRaw |= Keyboard.GetState().IsKeyDown(Keys.Escape);
			lbRaw |= Keyboard.GetState().IsKeyDown(Keys.LeftControl);
			rbRaw |= Keyboard.GetState().IsKeyDown(Keys.RightControl);

			start = startRaw && !PreviousState.Start;
			back = backRaw && !PreviousState.Back;
			leftBumper = lbRaw && !PreviousState.LB;
			rightBumper = rbRaw && !PreviousState.RB;

			PreviousState.Start = startRaw;
			PreviousState.Back = backRaw;
			PreviousState.LB = lbRaw;
			PreviousState.RB = rbRaw;
		}


		public static void CheckDirections(int Player, out bool Left, out bool Right, out bool Up, out bool Down, ref PadState PreviousState)
		{
			Vector2 direction = Vector2.Zero;

			for (int i = 1; i < 5; i++)
			{
				if (Player == i || Player == 0)
				{
					GamePadState state = GamePad.GetState((PlayerIndex)i - 1);
					if (state.IsConnected)
					{
						// The stick dead zone is 0.1. A new push sets a whole step of -1 and
						// replaces whatever earlier pads added. A held push only adds a fraction
						// scaled by CursorSpeed.
						if (!PreviousState.Left &&
							(GamePad.GetState((PlayerIndex)i - 1).ThumbSticks.Left.X < -0.1f ||
							 GamePad.GetState((PlayerIndex)i - 1).DPad.Left == ButtonState.Pressed))
						{
							direction.X = -1;
						}
						else if (!PreviousState.Right &&
								 (GamePad.GetState((PlayerIndex)i - 1).ThumbSticks.Left.X > 0.1f ||
								  GamePad.GetState((PlayerIndex)i - 1).DPad.Right == ButtonState.Pressed))
						{
							direction.X = 1;
						}
						else
						{
							direction.X += GamePad.GetState((PlayerIndex)i - 1).ThumbSticks.Left.X * PreviousState.CursorSpeed;
							direction.X -= ((GamePad.GetState((PlayerIndex)i - 1).DPad.Left == ButtonState.Pressed) ? 1f : 0f) * PreviousState.CursorSpeed;
							direction.X += ((GamePad.GetState((PlayerIndex)i - 1).DPad.Right == ButtonState.Pressed) ? 1f : 0f) * PreviousState.CursorSpeed;
						}

						if (!PreviousState.Up &&
							(GamePad.GetState((PlayerIndex)i - 1).ThumbSticks.Left.Y > 0.1f ||
							 GamePad.GetState((PlayerIndex)i - 1).DPad.Up == ButtonState.Pressed))
						{
							// Y is flipped: stick up is positive, but moving up gives a negative
							// direction.
							direction.Y = -1;
						}
						else if (!PreviousState.Down &&
								 (GamePad.GetState((PlayerIndex)i - 1).ThumbSticks.Left.Y < -0.1f ||
								  GamePad.GetState((PlayerIndex)i - 1).DPad.Down == ButtonState.Pressed))
						{
							direction.Y = 1;
						}
						else
						{
							direction.Y -= GamePad.GetState((PlayerIndex)i - 1).ThumbSticks.Left.Y * PreviousState.CursorSpeed;
							direction.Y -= ((GamePad.GetState((PlayerIndex)i - 1).DPad.Up == ButtonState.Pressed) ? 1f : 0f) * PreviousState.CursorSpeed;
							direction.Y += ((GamePad.GetState((PlayerIndex)i - 1).DPad.Down == ButtonState.Pressed) ? 1f : 0f) * PreviousState.CursorSpeed;
						}
					}
				}
			}

			// Keyboard works the same way: a new press sets a full step and a held key adds
			// CursorSpeed. Right and Down are checked after Left and Up, so a new press of them
			// overrides.
			if (Keyboard.GetState().IsKeyDown(Keys.Left) && !PreviousState.Left)
			{
				direction.X = -1;
			}
			else if (Keyboard.GetState().IsKeyDown(Keys.Left))
			{
				direction.X -= PreviousState.CursorSpeed;
			}
			if (Keyboard.GetState().IsKeyDown(Keys.Right) && !PreviousState.Right)
			{
				direction.X = 1;
			}
			else if (Keyboard.GetState().IsKeyDown(Keys.Right))
			{
				direction.X += PreviousState.CursorSpeed;
			}
			if (Keyboard.GetState().IsKeyDown(Keys.Up) && !PreviousState.Up)
			{
				direction.Y = -1;
			}
			else if (Keyboard.GetState().IsKeyDown(Keys.Up))
			{
				direction.Y -= PreviousState.CursorSpeed;
			}
			if (Keyboard.GetState().IsKeyDown(Keys.Down) && !PreviousState.Down)
			{
				direction.Y = 1;
			}
			else if (Keyboard.GetState().IsKeyDown(Keys.Down))
			{
				direction.Y += PreviousState.CursorSpeed;
			}

			PreviousState.fX += direction.X;
			PreviousState.fY += direction.Y;
			// When the net direction is about zero, the fractional part is dropped, so released
			// input leaves nothing behind.
			if (direction.X < 0.01f && direction.X > -0.01f)
				PreviousState.fX = 0f;
			if (direction.Y < 0.01f && direction.Y > -0.01f)
				PreviousState.fY = 0f;

			Left = Right = Up = Down = false;
			// Each whole unit sets the flag and is taken off, and the fraction carries over. Two
			// or more units in one call still give one true flag.
			while (PreviousState.fX >= 1f)
			{
				Right = true;
				PreviousState.fX -= 1f;
			}
			while (PreviousState.fX <= -1f)
			{
				Left = true;
				PreviousState.fX += 1f;
			}
			while (PreviousState.fY <= -1f)
			{
				Up = true;
				PreviousState.fY += 1f;
			}
			while (PreviousState.fY >= 1f)
			{
				Down = true;
				PreviousState.fY -= 1f;
			}

			// Records whether each direction moved this call; the next call uses it to tell a new
			// press from a held one.
			PreviousState.Left = direction.X <= -0.01f;
			PreviousState.Right = direction.X >= 0.01f;
			PreviousState.Up = direction.Y <= -0.01f;
			PreviousState.Down = direction.Y >= 0.01f;
		}
	}
}
