/*
 * Implements a menu-style decider for a cell. Each choice carries text, a target cell, actions and
 * conditions, and only choices whose conditions all hold are listed, navigated or chosen. On
 * input, or on the first update, Update rebuilds the visible list and moves CurrentChoice within
 * it. It then runs the highlighted choice's actions, marks the owning cell for re-render and, on
 * bA, asks the story to switch cells. Draw and GetNextCell filter the list the same way, so
 * CurrentChoice indexes the visible choices rather than Choices.
 */
using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The base condition fails, so a plain CgBaseCondition in a choice's list hides that
        /// choice.
        /// </summary>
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
        /// <summary>
        /// True when A and B differ after both pass through ComicGame.FixupString; this is an
        /// ordinal string comparison.
        /// </summary>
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
            // The exact complement of CgNotCondition: true only when the fixed-up strings are
            // equal.
            return ComicGame.FixupString(B) == ComicGame.FixupString(A);
        }
    }
    class CgMenuDecider: CgBaseDecider
    {
        #region Sub Classes
        public class CgMenuChoice
        {
            public string Text;
            public List<CgBaseAction> Actions;
            public string NextCell;
            public List<CgBaseCondition> Conditions;

            public CgCell Owner;

            public CgMenuChoice()
            {
                Actions = new List<CgBaseAction>();
                Conditions = new List<CgBaseCondition>();
            }

            /// <summary>
            /// Conditions are ANDed: the first failing one hides the choice, and a null or empty
            /// list leaves it available.
            /// </summary>
            public bool CheckConditions()
            {
                if (Conditions != null)
                {
                    foreach (var condition in Conditions)
                    {
                        if (!condition.CheckCondition())
                            return false;
                    }
                }
                return true;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Static and shared with CgCell.Update, so it records the previous pad state for whichever
        /// cell is active; each new menu decider resets it.
        /// </summary>
        public static Utilities.PadState PreviousState;

        public static float ChoiceSpacing = 20f;
        public static float CursorIndent = 0f;
        public static float ChoiceIndent = 32f;
        public static float CursorYOffset = 4f;

        public List<CgMenuChoice> Choices;

        /// <summary>
        /// -1 means no update has run yet; the first Update sets it to 0 and runs the first visible
        /// choice's actions without any input.
        /// </summary>
        public int CurrentChoice = -1;
        #endregion

        #region Initialization
        public CgMenuDecider()
            : base()
        {
            Choices = new List<CgMenuChoice>();
            PreviousState.Reset();
        }
        #endregion

        #region Update and Draw
        public override void Update(GameTime time)
        {
            bool bLeft = false;
            bool bRight = false;
            bool bUp = false;
            bool bDown = false;
            Utilities.CheckDirections(0, out bLeft, out bRight, out bUp, out bDown, ref PreviousState);
            bool bA = false;
            bool bB = false;
            bool bX = false;
            bool bY = false;
            Utilities.CheckButtons(0, out bA, out bB, out bX, out bY, ref PreviousState);

            bool bPleaseReset = false;
            if (CurrentChoice < 0)
            {
                bPleaseReset = true;
                CurrentChoice = 0;
            }

            // A menu with no choices behaves like a plain cell: bA follows the owning cell's
            // NextCell.
            if (bA && Choices.Count == 0)
            {
                Owner.Owner.SetCell(Owner.NextCell);
                return;
            }

            // With no relevant input, nothing is filtered or run, except on the first update, when
            // bPleaseReset forces one pass.
            if (Choices.Count == 0 || (!bUp && !bDown && !bA && !bPleaseReset))
                return;

            var choices = new List<CgMenuChoice>();
            foreach (var choice in Choices)
            {
                if (choice.CheckConditions())
                    choices.Add(choice);
            }

            if (choices.Count == 0)
                return;

            // Movement clamps at both ends rather than wrapping: with 3 visible choices, Down at
            // index 2 stays at 2 and Up at 0 stays at 0.
            if (bDown)
            {
                if (CurrentChoice < choices.Count - 1)
                    CurrentChoice++;
            }
            if (bUp)
            {
                if (CurrentChoice > 0)
                    CurrentChoice--;
            }

            // The modulo matters only when the visible list has shrunk since the last update; for
            // example, CurrentChoice 4 with 3 visible choices becomes 1.
            CurrentChoice = CurrentChoice % choices.Count;
            // The highlighted choice's actions run on every pass that reaches here, before any bA
            // switch. This includes Up at the top or Down at the bottom, where the highlight does
            // not move.
            foreach (var action in choices[CurrentChoice].Actions)
            {
                action.DoAction();
            }

            // Forces the next CgCell.Draw to rebuild the cached cell texture instead of reusing
            // the one drawn before the actions ran.
            Owner.IsRendered = false;
            if (bA)
            {
                Owner.Owner.SetCell(choices[CurrentChoice].NextCell);
            }
        }

        public override void Draw(GameTime time)
        {
            // Choices start one ChoiceSpacing below the cell's bottom edge; with Corner (200,
            // 150), CellHeight 300 and the default spacing and indent, the first text goes at
            // (232, 470) and the next at (232, 490).
            Vector2 coords = new Vector2(CgCell.Corner.X + ChoiceIndent, CgCell.Corner.Y + Owner.Owner.CellHeight + ChoiceSpacing);
            int i = 0;
            ComicGame.SpriteBatch.Begin();
            foreach (var choice in Choices)
            {
                if (choice.CheckConditions())
                {
                    ComicGame.SpriteBatch.DrawString(Owner.Owner.Font, ComicGame.FixupString(choice.Text), coords, Color.Black);
                    // i counts only visible choices, matching the index Update keeps in
                    // CurrentChoice.
                    if (i == CurrentChoice)
                    {
                        // The pointer sits at Corner.X plus CursorIndent, left of the text and
                        // CursorYOffset lower.
                        ComicGame.SpriteBatch.Draw(Owner.Owner.PointerTex, new Vector2(coords.X - ChoiceIndent + CursorIndent, coords.Y + CursorYOffset), Color.White);
                    }
                    coords.Y += ChoiceSpacing;
                    i++;
                }
            }
            ComicGame.SpriteBatch.End();
        }

        public override string GetNextCell()
        {
            var choices = new List<CgMenuChoice>();
            foreach (var choice in Choices)
            {
                if (choice.CheckConditions())
                    choices.Add(choice);
            }

            if (choices.Count == 0)
                return "";

            // Before the first Update the first visible choice is reported; when no choice is
            // visible, an empty name is returned.
            if (CurrentChoice < 0)
                return choices[0].NextCell;
            return choices[CurrentChoice % choices.Count].NextCell;
        }
        #endregion
    }
}
