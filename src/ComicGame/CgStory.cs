/*
 * Loads a story from an XML file and then drives play: Update and Draw forward to the current
 * cell, and SetCell switches cells by name. LoadStories reads the file as a flat stream of start
 * tags. It keeps the latest story, cell, image, textbox, choice and container kind in local
 * variables, so each element attaches to whatever was opened last, not to a parent found by
 * tracking end tags. Default tags fill template objects that later cells, images and textboxes
 * receive in their constructors. Reset must run before play, since it sizes the shared cell render
 * target and selects the cell named start.
 */
using System;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using TalmeLix;
using System.Collections.Generic;

namespace ComicGame
{
    class CgStory
    {
        /// <summary>
        /// These defaults stand when the Story tag omits an attribute; CellWidth and CellHeight
        /// size the shared render target in Reset and place the menu below the cell.
        /// </summary>
        public string Title = "Untitled";
        public string Author = "Unknown";
        public int CellWidth = 400;
        public int CellHeight = 300;
        /// <summary>
        /// Cells keyed by their Name attribute; SetCell and Reset look names up here.
        /// </summary>
        public Dictionary<string, CgCell> CellMap;
        public CgCell CurrentCell;
        public ComicGame Owner;
        public SpriteFont Font;

        public Texture2D BorderTex;
        public Texture2D PointerTex;

        public CgStory(ComicGame owner)
        {
            Owner = owner;
            CellMap = new Dictionary<string,CgCell>();
        }
        /// <summary>
        /// Each Story tag replaces the story being filled, and only the one current when the file
        /// ends is added, so the list holds a single story. A file with no Story tag leaves story
        /// null, and the font load after the loop then throws.
        /// </summary>
        public static List<CgStory> LoadStories(string filename, ComicGame owner)
        {
            List<CgStory> ret = new List<CgStory>();

            XmlTextReader reader = new XmlTextReader(filename);
            // With no resolver set, the reader does not fetch external resources, such as DTDs,
            // that the file references.
            reader.XmlResolver = null;
            CgStory story = null;
            // Owner-less template objects: DefaultCell, DefaultImage and DefaultTextbox tags write
            // into these, and each later regular element is constructed from them, so a default
            // affects only elements that follow it in the file.
            CgCell defaultCell = new CgCell(null, null);
            CgImage defaultImage = new CgImage(null, null);
            CgTextBox defaultTextBox = new CgTextBox(null, null);

            CgCell currentCell = null;
            CgImage currentImage = null;
            CgTextBox currentTextBox = null;
            CgMenuDecider currentDecider = null;
            CgMenuDecider.CgMenuChoice currentChoice = null;
            // Kind of the last cell, image, textbox or choice opened; condition tags use it to
            // pick which of currentImage, currentTextBox or currentChoice they join.
            ContainerElement container = ContainerElement.CELL;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Story")
                    {
                        story = new CgStory(owner);
                        // Unrecognised attributes are skipped; Convert.ToInt32 throws
                        // FormatException on a non-numeric Width or Height.
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "Title")
                            {
                                story.Title = reader.Value;
                            }
                            else if (reader.Name == "Author")
                            {
                                story.Author = reader.Value;
                            }
                            else if (reader.Name == "Width")
                            {
                                story.CellWidth = Convert.ToInt32(reader.Value);
                            }
                            else if (reader.Name == "Height")
                            {
                                story.CellHeight = Convert.ToInt32(reader.Value);
                            }
                        }
                    }
                    else if (reader.Name == "Cell" || reader.Name == "DefaultCell")
                    {
                        // Cell and DefaultCell tags before any Story tag are ignored entirely.
                        if (story != null)
                        {
                            container = ContainerElement.CELL;
                            bool isDefault = reader.Name == "DefaultCell";
                            if (isDefault == false)
                            {
                                // A regular cell takes the default cell's Decider and NextCell as
                                // they stand at this point in the file.
                                currentCell = new CgCell(story, defaultCell);
                            }
                            else
                            {
                                currentCell = defaultCell;
                            }

                            // A NextCell attribute here overrides the inherited one, and all
                            // attributes are read before the cell is registered.
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == "Name")
                                {
                                    currentCell.Name = reader.Value;
                                }
                                else if (reader.Name == "NextCell")
                                {
                                    currentCell.NextCell = reader.Value;
                                }
                            }
                            if (isDefault == false)
                            {
                                // Dictionary.Add throws ArgumentException on a repeated Name and
                                // ArgumentNullException when the cell has no Name, so each cell
                                // needs a unique name.
                                story.CellMap.Add(currentCell.Name, currentCell);
                            }
                        }
                    }
                    else if (reader.Name == "Image" || reader.Name == "DefaultImage")
                    {
                        bool isDefault = reader.Name == "DefaultImage";

                        // Regular images need a cell to have been opened and join the cell opened
                        // most recently; a DefaultImage is accepted even before any cell.
                        if (currentCell != null || isDefault == true)
                        {
                            container = ContainerElement.IMAGE;
                            if (isDefault == false)
                            {
                                currentImage = new CgImage(currentCell, defaultImage);
                            }
                            else
                            {
                                currentImage = defaultImage;
                            }

                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == "Name")
                                {
                                    currentImage.Name = reader.Value;
                                }
                                else if (reader.Name == "X")
                                {
                                    currentImage.Rect.X = Convert.ToInt32(reader.Value);
                                }
                                else if (reader.Name == "Y")
                                {
                                    currentImage.Rect.Y = Convert.ToInt32(reader.Value);
                                }
                                else if (reader.Name == "Filename")
                                {
                                    // The file is loaded at once through the texture cache, with a
                                    // path relative to Content/Stories/, and Rect takes the
                                    // texture's full size; X and Y may appear before or after
                                    // Filename.
                                    currentImage.Texture = ResourceCollector.Get().GetTextureFromFile("Content/Stories/" + reader.Value);
                                    currentImage.Rect.Width = currentImage.Texture.Width;
                                    currentImage.Rect.Height = currentImage.Texture.Height;
                                }
                            }
                            if (isDefault == false)
                            {
                                // Elements are appended in file order, which is the order
                                // ConstructCell draws them, so later ones draw over earlier ones.
                                currentCell.Elements.Add(currentImage);
                            }
                        }
                    }
                    else if (reader.Name == "Textbox" || reader.Name == "DefaultTextbox")
                    {
                        bool isDefault = reader.Name == "DefaultTextbox";
                        if (currentCell != null || isDefault == true)
                        {
                            container = CgStory.ContainerElement.TEXTBOX;
                            if (isDefault == false)
                            {
                                currentTextBox = new CgTextBox(currentCell, defaultTextBox);
                            }
                            else
                            {
                                currentTextBox = defaultTextBox;
                            }
                            // Unlike an image, a textbox gets its size only from its Width and
                            // Height attributes.
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == "Name")
                                {
                                    currentTextBox.Name = reader.Value;
                                }
                                else if (reader.Name == "X")
                                {
                                    currentTextBox.Rect.X = Convert.ToInt32(reader.Value);
                                }
                                else if (reader.Name == "Y")
                                {
                                    currentTextBox.Rect.Y = Convert.ToInt32(reader.Value);
                                }
                                else if (reader.Name == "Width")
                                {
                                    currentTextBox.Rect.Width = Convert.ToInt32(reader.Value);
                                }
                                else if (reader.Name == "Height")
                                {
                                    currentTextBox.Rect.Height = Convert.ToInt32(reader.Value);
                                }
                                else if (reader.Name == "Text")
                                {
                                    currentTextBox.Text = reader.Value;
                                }
                            }
                            if (isDefault == false)
                            {
                                currentCell.Elements.Add(currentTextBox);
                            }
                        }
                    }
                    else if (reader.Name == "Choice")
                    {
                        // The first Choice in a cell with no decider creates a menu decider for
                        // it, and later choices reuse currentDecider. The container switch makes
                        // the conditions that follow attach to this choice.
                        if (currentCell.Decider == null)
                        {
                            currentDecider = new CgMenuDecider();
                            currentDecider.Owner = currentCell;
                            currentCell.Decider = currentDecider;
                        }
                        container = ContainerElement.CHOICE;

                        currentChoice = new CgMenuDecider.CgMenuChoice();
                        currentChoice.Owner = currentCell;
                        currentDecider.Choices.Add(currentChoice);

                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "Text")
                            {
                                currentChoice.Text = reader.Value;
                            }
                            else if (reader.Name == "NextCell")
                            {
                                currentChoice.NextCell = reader.Value;
                            }
                        }
                    }
                    else if (reader.Name == "SetStringAction")
                    {
                        // Actions attach to the last choice read, even if an Image or Textbox tag
                        // came in between; before any choice, the tag is ignored.
                        if (currentChoice != null)
                        {
                            CgSetStringAction action = new CgSetStringAction();
                            currentChoice.Actions.Add(action);
                            action.Owner = currentCell;

                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == "Variable")
                                {
                                    action.Variable = reader.Value;
                                }
                                else if (reader.Name == "Value")
                                {
                                    action.Value = reader.Value;
                                }
                            }
                        }
                    }
                    else if (reader.Name == "SaveAction")
                    {
                        if (currentChoice != null)
                        {
                            // This action reads no attributes; it only gets its owning cell.
                            CgSaveAction action = new CgSaveAction();

                            currentChoice.Actions.Add(action);
                            action.Owner = currentCell;
                        }
                    }
                    else if (reader.Name == "StringCondition" || reader.Name == "NotCondition")
                    {
                        // The condition joins whichever image, textbox or choice container names.
                        // Right after a Cell tag, none of these match, so the condition is built
                        // but attached to nothing.
                        CgABCondition cond = null;
                        if (reader.Name == "StringCondition")
                        {
                            cond = new CgStringCondition();
                        }
                        else
                        {
                            cond = new CgNotCondition();
                        }

                        if (container == CgStory.ContainerElement.IMAGE)
                        {
                            currentImage.Conditions.Add(cond);
                        }
                        else if (container == CgStory.ContainerElement.TEXTBOX)
                        {
                            currentTextBox.Conditions.Add(cond);
                        }
                        else if (container == CgStory.ContainerElement.CHOICE)
                        {
                            currentChoice.Conditions.Add(cond);
                        }

                        // Attributes other than A and B are ignored.
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "A")
                            {
                                cond.A = reader.Value;
                            }
                            else if (reader.Name == "B")
                            {
                                cond.B = reader.Value;
                            }
                        }
                    }
                }
            }

            // Once the whole file is read, the font and textures are attached to the last story.
            // The textures come through ResourceCollector, whose LoadContent must already have
            // run.
            story.Font = owner.Content.Load<SpriteFont>("Fonts/Courier12Font");

            story.BorderTex = ResourceCollector.Get().GetTextureFromFile("Content/Base/DefaultBorder.png");
            story.PointerTex = ResourceCollector.Get().GetTextureFromFile("Content/Base/DefaultPointer.png");

            ret.Add(story);
            return ret;
        }

        public void Reset()
        {
            // Resizes the shared render target to this story's cell size and recomputes Corner, so
            // this must come before the first Draw.
            CgCell.InitCellTarget(CellWidth, CellHeight);

            DataCollector data = DataCollector.Get();
            data.ResetData();
            // Play always begins at the cell named start; if no cell has that name, the indexer
            // throws KeyNotFoundException.
            CurrentCell = CellMap["start"];
        }

        public enum ContainerElement
        {
            CELL = 1,
            IMAGE = 2,
            TEXTBOX = 3,
            CHOICE = 4
        }

        public void SetCell(string newCell)
        {
            // Names not in CellMap leave the current cell in place; CurrentCell must already be
            // set, by Reset, before this is called.
            if (CellMap.ContainsKey(newCell))
            {
                // All cells share one cached texture, so the outgoing cell's flag is cleared:
                // returning to it later rebuilds its image instead of showing whichever cell was
                // drawn last.
                CurrentCell.IsRendered = false;
                CurrentCell = CellMap[newCell];
            }
        }
        public void Update(GameTime time)
        {
            // Does nothing until Reset has chosen a cell.
            if (CurrentCell != null)
            {
                CurrentCell.Update(time);
            }
        }

        public void Draw(GameTime time)
        {
            if (CurrentCell != null)
            {
                CurrentCell.Draw(time);
            }
        }
    }
}
