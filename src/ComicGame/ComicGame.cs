/*
 * Game entry class. On load it sets up the shared sprite batch and device, loads resources and the
 * story list, and starts the first story. Each frame, Escape or the Back button exits, and in
 * story mode the current story updates and draws. FixupString swaps bracketed keys for looked-up
 * strings.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using TalmeLix;

namespace ComicGame
{
	public class ComicGame : Game
	{
		#region Fields
		GraphicsDeviceManager Graphics;
		public static SpriteBatch SpriteBatch;
		public static GraphicsDevice Device;

		public static int GameState = (int)GS.STORYSELECT;
		public enum GS
		{
			STORYSELECT = 0,
			INSTORY
		}

		CgStory CurrentStory;
		#endregion

		#region Initialization
		public ComicGame()
		{
			Graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
		}

		protected override void Initialize()
		{
			base.Initialize();
		}

		protected override void LoadContent()
		{
			SpriteBatch = new SpriteBatch(GraphicsDevice);
			Device = GraphicsDevice;
			ResourceCollector.Get().LoadContent(Content, GraphicsDevice);
			// The state is switched before stories load, so if none load, Update and Draw skip the
			// story only because CurrentStory stays null.
			GameState = (int)GS.INSTORY;
			List<CgStory> stories = CgStory.LoadStories("Content/Stories/Stories.xml", this);
			if (stories.Count > 0)
			{
				CurrentStory = stories[0];
				CurrentStory.Reset();
			}
		}

		protected override void UnloadContent() { }
		#endregion

		#region Update and Draw
		protected override void Update(GameTime time)
		{
			if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed ||
				Keyboard.GetState().IsKeyDown(Keys.Escape))
			{
				this.Exit();
			}

			if (GameState == (int)GS.INSTORY && CurrentStory != null)
				CurrentStory.Update(time);

		    base.Update(time);
		}

		protected override void Draw(GameTime time)
		{
			if (GameState == (int)GS.INSTORY && CurrentStory != null)
				CurrentStory.Draw(time);

		    base.Draw(time);
		}
		#endregion

		/// <summary>
		/// Replaces each [key] with its looked-up string: for "Hi [name]!", j=3 and k=8, so the key
		/// is "name" and the six characters "[name]" are swapped for its value.
		/// </summary>
		public static string FixupString(string input)
		{
			string output = input;

			int j = output.IndexOf('[');
			while (j != -1)
			{
				// Takes the first ']' in the whole string, not the first after j; the loop runs
				// until no '[' remains, including any in inserted text.
				int k = output.IndexOf(']');
				string key = output.Substring(j + 1, k - j - 1);
				output = output.Remove(j, (k - j + 1));
				output = output.Insert(j, TalmeLix.DataCollector.Get().GetString(key));
				j = output.IndexOf('[');
			}

			return output;
		}
	}
}
