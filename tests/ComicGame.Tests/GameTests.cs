/*
 * Drives the game through TestGame with key presses and checks the story's current cell, the
 * DataCollector variables, and pixels of the rendered cell and of a saved page. The tests expect
 * the program's folder to hold a story with cells start, hall, room and end and a door variable
 * set from the hall's menu. Each test builds a new game, but all of them share the keyboard and
 * the variables.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using TalmeLix;
using Xunit;
using ComicGame;

namespace ComicGameTests
{
    public class GameTests
    {
        /// <summary>
        /// These are the colours the tests expect in the story's pictures: Sky as the start cell's
        /// background, Hero at the figure, and one room colour for each door.
        /// </summary>
        static readonly Color Sky = Color.FromArgb(200, 225, 255);
        static readonly Color Hero = Color.FromArgb(240, 150, 40);
        static readonly Color RedRoom = Color.FromArgb(230, 110, 100);
        static readonly Color BlueRoom = Color.FromArgb(110, 140, 230);

        /// <summary>
        /// A leaves start for hall, whose menu points at red first. Only blue needs a Down before A
        /// picks the choice and steps to room, so any other string gives red.
        /// </summary>
        static TestGame GameInRoom(string door)
        {
            TestGame game = new TestGame();
            game.Press(Keys.A);
            if (door == "blue")
                game.Press(Keys.Down);
            game.Press(Keys.A);
            return game;
        }

        [Fact]
        public void StartShowsTheStartCellCentredWithFramedCentredText()
        {
            TestGame game = new TestGame();
            game.Frame();

            Assert.Equal("start", game.Story.CurrentCell.Name);
            Assert.Equal(200f, CgCell.Corner.X);
            Assert.Equal(150f, CgCell.Corner.Y);
            Bitmap cell = TestGame.Pixels(CgCell.RenderedCell);
            Assert.Equal(Sky.ToArgb(), cell.GetPixel(5, 5).ToArgb());
            Assert.Equal(Hero.ToArgb(), cell.GetPixel(200, 110).ToArgb());
            // The text box at (20, 200, 360, 70) is framed by the 2 px DefaultBorder.
            foreach (Point p in new[] { new Point(20, 230), new Point(21, 230), new Point(379, 230), new Point(200, 200), new Point(200, 269) })
                Assert.Equal(Color.Black.ToArgb(), cell.GetPixel(p.X, p.Y).ToArgb());
            // Column 22 is sky again, so the border is exactly two pixels wide (20 and 21). The
            // bottom edge is at 200 + 70 - 1 = 269.
            Assert.Equal(Sky.ToArgb(), cell.GetPixel(22, 230).ToArgb());
            // Each line is centred in the box.
            foreach (int top in new[] { 220, 240 })
            {
                // Ink columns are searched between the borders (22 to 377), over one 18 px line. A
                // column counts when any of its pixels has red below 128.
                int[] ink = Enumerable.Range(22, 356).Where(x => Enumerable.Range(top, 18).Any(y => cell.GetPixel(x, y).R < 128)).ToArray();
                Assert.InRange(ink.Length, 100, 300);
                // The box's middle is 20 + 360 / 2 = 200. A centred line's first and last ink
                // columns therefore sum to about 400, with two pixels allowed either way.
                Assert.InRange(ink.First() + ink.Last(), 396, 404);
            }
        }

        [Fact]
        public void AStepsToNextCellAndAnUnknownCellKeepsTheStory()
        {
            TestGame game = new TestGame();
            game.Press(Keys.A);
            Assert.Equal("hall", game.Story.CurrentCell.Name);

            // SetCell with a name the story lacks leaves the current cell as it was.
            game.Story.SetCell("nowhere");
            Assert.Equal("hall", game.Story.CurrentCell.Name);
        }

        [Fact]
        public void ArrowsMoveThePointerAndAPicksTheChoice()
        {
            TestGame game = new TestGame();
            game.Press(Keys.A);
            CgMenuDecider menu = (CgMenuDecider)game.Story.CurrentCell.Decider;
            Assert.Equal(0, menu.CurrentChoice);
            // Moving the pointer writes the pointed choice's value into door before any A.
            Assert.Equal("red", DataCollector.Get().GetString("door"));

            game.Press(Keys.Down);
            game.Press(Keys.Down);
            Assert.Equal(1, menu.CurrentChoice);
            Assert.Equal("blue", DataCollector.Get().GetString("door"));
            game.Press(Keys.Up);
            Assert.Equal(0, menu.CurrentChoice);
            game.Press(Keys.Down);

            game.Press(Keys.A);
            Assert.Equal("room", game.Story.CurrentCell.Name);
            Assert.Equal("blue", DataCollector.Get().GetString("door"));
        }

        [Fact]
        public void ConditionsShowAndHideElementsAndTextsShowVariables()
        {
            TestGame game = GameInRoom("blue");
            Bitmap cell = TestGame.Pixels(CgCell.RenderedCell);
            // With blue, both points show the blue room. With red, the upper point is black, so
            // something drawn there depends on door.
            Assert.Equal(BlueRoom.ToArgb(), cell.GetPixel(200, 100).ToArgb());
            Assert.Equal(BlueRoom.ToArgb(), cell.GetPixel(200, 20).ToArgb());
            Assert.Equal("Behind the blue door", ComicGame.ComicGame.FixupString("Behind the [door] door"));

            game = GameInRoom("red");
            cell = TestGame.Pixels(CgCell.RenderedCell);
            Assert.Equal(RedRoom.ToArgb(), cell.GetPixel(200, 100).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), cell.GetPixel(200, 20).ToArgb());

            // The end cell's second choice holds while door is red and fails once it is blue.
            // CheckConditions reads the variable each time it is called.
            CgMenuDecider.CgMenuChoice fire = ((CgMenuDecider)game.Story.CellMap["end"].Decider).Choices[1];
            Assert.True(fire.CheckConditions());
            DataCollector.Get().SetValue("door", "blue");
            Assert.False(fire.CheckConditions());
        }

        [Fact]
        public void TheSaveChoiceWritesThePathTakenAsAPage()
        {
            // Deleting an old page makes the Bitmap below prove this run wrote it. File.Delete
            // does nothing for a missing file.
            Directory.CreateDirectory("Saves");
            string page = "Saves/Two Doors page 1.png";
            File.Delete(page);
            TestGame game = GameInRoom("blue");
            game.Press(Keys.A);
            Assert.Equal("end", game.Story.CurrentCell.Name);

            game.Press(Keys.Down);
            using (Bitmap saved = new Bitmap(page))
            {
                // The path's cells sit 425 px apart across and 325 px down. Start is at the top
                // left, hall is to its right, room is below start, and white fills the gutter and
                // the empty fourth place.
                Assert.Equal(825, saved.Width);
                Assert.Equal(950, saved.Height);
                Assert.Equal(Hero.ToArgb(), saved.GetPixel(200, 110).ToArgb());
                Assert.Equal(Sky.ToArgb(), saved.GetPixel(425 + 200, 110).ToArgb());
                Assert.Equal(Color.White.ToArgb(), saved.GetPixel(412, 110).ToArgb());
                Assert.Equal(BlueRoom.ToArgb(), saved.GetPixel(200, 325 + 100).ToArgb());
                Assert.Equal(Color.White.ToArgb(), saved.GetPixel(425 + 200, 325 + 100).ToArgb());
            }
            // Saving keeps the story on end; A then leads back to start.
            Assert.Equal("end", game.Story.CurrentCell.Name);
            game.Press(Keys.A);
            Assert.Equal("start", game.Story.CurrentCell.Name);
        }

        [Fact]
        public void EscapeClosesTheWindowAndRunReturns()
        {
            // The folder is made current so the game finds its content. Escape is held before Run,
            // so the game closes its window and Run returns. The finally releases the key so later
            // tests don't see it held.
            Directory.SetCurrentDirectory(System.AppDomain.CurrentDomain.BaseDirectory);
            Keyboard.SetKey(Keys.Escape, true);
            try
            {
                using (ComicGame.ComicGame game = new ComicGame.ComicGame())
                {
                    game.Run();
                }
            }
            finally
            {
                Keyboard.SetKey(Keys.Escape, false);
            }
        }
    }
}
