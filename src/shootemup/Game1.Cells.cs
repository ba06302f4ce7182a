/*
 * Provides the grid logic for a two-character game: it turns tile numbers from the level maps into
 * sprite-sheet cells for drawing, turns cell indices into pixel positions, and checks requested
 * moves against blocked cells and against the other character. Player 1's position is in
 * playercell and player 2's in mirrorcell, both 1-based, while the map arrays and the ending cells
 * are 0-based, hence the repeated minus-one and plus-one offsets. Player 2's left and right are
 * swapped relative to player 1. checkwin rewrites the goal tiles and reports when both characters
 * stand on their goals, and win then records the level's results and saves them once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace shootemup
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Splits the tile numbers stored at map cell (x, y) into a sprite-sheet column and row,
        /// with 15 tiles per sheet row, for both the background and the foreground layer.
        /// </summary>
        public void getrightcell(int x, int y)
        {
            int xbackground = 0;
            int ybackground = 0;
            int xforeground = 0;
            int yforeground = 0;
            int backgroundnumber = levelmapbackground[x, y];
            int foregroundnumber = levelmapforeground[x, y];
            // Repeated subtraction of 15 gives row = n / 15 and column = n mod 15. For example, 47
            // becomes 32, then 17, then 2, so it ends at column 2, row 3. Values 0 to 14 stay on
            // row 0. A negative value passes through the loop unchanged and becomes the column as
            // is.
            do
            {
                if (backgroundnumber > 14)
                {
                    backgroundnumber -= 15;
                    ybackground++;
                }
            }
            while (backgroundnumber > 14);
            xbackground = backgroundnumber;
            do
            {
                if (foregroundnumber > 14)
                {
                    foregroundnumber -= 15;
                    yforeground++;

                }
            }
            while (foregroundnumber > 14);
            xforeground = foregroundnumber;
            // The results are not returned. They are written to the shared frame fields, so each
            // call overwrites the values left by the previous cell.
            backgroundcurrentFrame.X = xbackground;
            backgroundcurrentFrame.Y = ybackground;
            foregroundcurrentFrame.X = xforeground;
            foregroundcurrentFrame.Y = yforeground;

        }
        /// <summary>
        /// Converts a cell index to a pixel offset at 50 pixels per cell, so cell 3 starts at 150.
        /// </summary>
        public int getposition(int number)
        {
            return number * 50;
        }
        /// <summary>
        /// Steps both characters' animation frames through columns 0, 1 and 2, then wraps back to
        /// 0. Both always advance together.
        /// </summary>
        public void animateme()
        {

            if (currentFrame.X < 2)
            {
                currentFrame.X++;
            }
            else
                currentFrame.X = 0;
            if (mirrorcurrentFrame.X < 2)
            {
                mirrorcurrentFrame.X++;

            }
            else
                mirrorcurrentFrame.X = 0;
        }
        /// <summary>
        /// Returns false when the move in the given direction is blocked and true when it is
        /// allowed. Player 1 moves playercell and player 2 moves mirrorcell. A cell counts as
        /// blocked when checkValueOfCell returns 1 or -1. A character may push the other one
        /// vertically if the cell beyond is free, but it can never push sideways.
        /// </summary>
        public bool checkforcollision(int player, string direction)
        {
            if (player == 1)
            {
                if (direction == "down")
                {
                    // Rows run from 1 to 13 here, and the tile below is read at 0-based row
                    // playercell.Y. Past the bottom row the tile test is skipped.
                    if (playercell.Y + 1 < 14)
                    {
                        if (checkValueOfCell(Convert.ToInt32(playercell.X - 1), Convert.ToInt32(((playercell.Y - 1) + 1))) == 1 || checkValueOfCell(Convert.ToInt32((playercell.X - 1)), Convert.ToInt32(((playercell.Y - 1) + 1))) == -1)
                        {
                            return false;
                        }
                    }
                    // The other character is directly below, so the move becomes a push. The cell
                    // two rows down, at 0-based row Y + 1, must also be free.
                    if (mirrorcell.X == playercell.X)
                    {
                        if (mirrorcell.Y == playercell.Y + 1)
                        {
                            if (playercell.Y + 1 < 14)
                            {
                                if (playercell.Y + 2 < 14)
                                {

                                    if (checkValueOfCell(Convert.ToInt32(playercell.X - 1), Convert.ToInt32(((playercell.Y + 2) - 1))) == 1 || checkValueOfCell(Convert.ToInt32((playercell.X - 1)), Convert.ToInt32(((playercell.Y + 2) - 1))) == -1)
                                    {

                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                // The other character already sits on the last row, so it cannot
                                // be pushed any further down.
                                return false;

                            }
                        }
                    }
                    return true;
                }
                if (direction == "up")
                {
                    // Row 1 is the top, so moving up from it is refused. Once Y > 1 holds, the
                    // inner Y - 1 > 0 test always passes.
                    if (playercell.Y > 1)
                    {

                        if (playercell.Y - 1 > 0)
                        {
                            if (checkValueOfCell(Convert.ToInt32(playercell.X - 1), Convert.ToInt32(((playercell.Y - 1) - 1))) == 1 || checkValueOfCell(Convert.ToInt32((playercell.X - 1)), Convert.ToInt32(((playercell.Y - 1) - 1))) == -1)
                            {
                                return false;
                            }
                        }
                        if (mirrorcell.X == playercell.X)
                        {
                            if (mirrorcell.Y == playercell.Y - 1)
                            {
                                // A push up needs room above the other character. If that
                                // character is on row 1, the move is refused.
                                if (playercell.Y - 1 > 1)
                                {

                                    if (playercell.Y - 2 > 0)
                                    {

                                        if (checkValueOfCell(Convert.ToInt32(playercell.X - 1), Convert.ToInt32(((playercell.Y - 2) - 1))) == 1 || checkValueOfCell(Convert.ToInt32((playercell.X - 1)), Convert.ToInt32(((playercell.Y - 2) - 1))) == -1)
                                        {
                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    return false;

                                }
                            }
                        }
                    }
                    else
                        return false;
                    return true;
                }
                if (direction == "left")
                {
                    // Column 1 is the left edge. The tile to the left is at 0-based column X - 2.
                    if (playercell.X > 1)
                    {
                        if (playercell.X - 1 > 0)
                        {

                            if (checkValueOfCell(Convert.ToInt32(playercell.X - 1 - 1), Convert.ToInt32((playercell.Y - 1))) == 1 || checkValueOfCell(Convert.ToInt32((playercell.X - 1 - 1)), Convert.ToInt32((playercell.Y - 1))) == -1)
                            {
                                return false;
                            }
                        }
                        // Any move into the other character sideways is refused, because there is
                        // no horizontal push.
                        if (mirrorcell.Y == playercell.Y)
                        {
                            if (mirrorcell.X == playercell.X - 1)
                            {
                                return false;

                            }
                        }
                    }
                    else
                        return false;
                    return true;
                }
                if (direction == "right")
                {
                    // Columns run up to 29. The tile to the right is at 0-based column X, and past
                    // the edge the tile test is skipped.
                    if (playercell.X + 1 < 30)
                    {
                        if (checkValueOfCell(Convert.ToInt32(playercell.X - 1 + 1), Convert.ToInt32((playercell.Y - 1))) == 1 || checkValueOfCell(Convert.ToInt32((playercell.X - 1 + 1)), Convert.ToInt32((playercell.Y - 1))) == -1)
                        {
                            return false;
                        }
                    }
                    if (mirrorcell.Y == playercell.Y)
                    {
                        if (mirrorcell.X == playercell.X + 1)
                        {

                            return false;

                        }
                    }
                    return true;
                }
            }
            // Player 2 follows the same vertical rules as player 1, with the roles of the two
            // cells swapped.
            if (player == 2)
            {

                if (direction == "down")
                {
                    if (mirrorcell.Y + 1 < 14)
                    {
                        if (checkValueOfCell(Convert.ToInt32(mirrorcell.X - 1), Convert.ToInt32(((mirrorcell.Y - 1) + 1))) == 1 || checkValueOfCell(Convert.ToInt32((mirrorcell.X - 1)), Convert.ToInt32(((mirrorcell.Y - 1) + 1))) == -1)
                        {
                            return false;
                        }
                    }
                    if (mirrorcell.X == playercell.X)
                    {

                        if (mirrorcell.Y + 1 == playercell.Y)
                        {
                            if (mirrorcell.Y + 1 < 14)
                            {

                                if (mirrorcell.Y + 2 < 14)
                                {

                                    if (checkValueOfCell(Convert.ToInt32(mirrorcell.X - 1), Convert.ToInt32(((mirrorcell.Y + 2) - 1))) == 1 || checkValueOfCell(Convert.ToInt32((mirrorcell.X - 1)), Convert.ToInt32(((mirrorcell.Y + 2) - 1))) == -1)
                                    {

                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                return false;

                            }
                        }
                    }
                    return true;
                }
                if (direction == "up")
                {
                    if (mirrorcell.Y > 1)
                    {

                        if (mirrorcell.Y - 1 > 0)
                        {
                            if (checkValueOfCell(Convert.ToInt32(mirrorcell.X - 1), Convert.ToInt32(((mirrorcell.Y - 1) - 1))) == 1 || checkValueOfCell(Convert.ToInt32((mirrorcell.X - 1)), Convert.ToInt32(((mirrorcell.Y - 1) - 1))) == -1)
                            {
                                return false;
                            }
                        }
                        if (mirrorcell.X == playercell.X)
                        {
                            if (mirrorcell.Y - 1 == playercell.Y)
                            {
                                if (mirrorcell.Y - 1 > 1)
                                {

                                    if (mirrorcell.Y - 2 > 0)
                                    {

                                        if (checkValueOfCell(Convert.ToInt32(mirrorcell.X - 1), Convert.ToInt32(((mirrorcell.Y - 2) - 1))) == 1 || checkValueOfCell(Convert.ToInt32((mirrorcell.X - 1)), Convert.ToInt32(((mirrorcell.Y - 2) - 1))) == -1)
                                        {
                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    return false;

                                }
                            }

                        }

                    }
                    else
                        return false;
                    return true;
                }
                // Player 2's "right" moves toward X - 1, so it checks the left edge and the cell
                // on the left, mirroring player 1's "left".
                if (direction == "right")
                {
                    if (mirrorcell.X > 1)
                    {
                        if (mirrorcell.X - 1 > 0)
                        {
                            if (checkValueOfCell(Convert.ToInt32(mirrorcell.X - 1 - 1), Convert.ToInt32((mirrorcell.Y - 1))) == 1 || checkValueOfCell(Convert.ToInt32((mirrorcell.X - 1 - 1)), Convert.ToInt32((mirrorcell.Y - 1))) == -1)
                            {
                                return false;
                            }
                        }
                        if (mirrorcell.Y == playercell.Y)
                        {
                            if (mirrorcell.X - 1 == playercell.X)
                            {
                                return false;

                            }
                        }
                    }
                    else
                        return false;
                    return true;
                }
                // Player 2's "left" moves toward X + 1, mirroring player 1's "right".
                if (direction == "left")
                {
                    if (mirrorcell.X + 1 < 30)
                    {
                        if (checkValueOfCell(Convert.ToInt32(mirrorcell.X - 1 + 1), Convert.ToInt32((mirrorcell.Y - 1))) == 1 || checkValueOfCell(Convert.ToInt32((mirrorcell.X - 1 + 1)), Convert.ToInt32((mirrorcell.Y - 1))) == -1)
                        {
                            return false;
                        }
                    }

                    if (mirrorcell.Y == playercell.Y)
                    {
                        if (mirrorcell.X + 1 == playercell.X)
                        {

                            return false;

                        }
                    }
                    return true;
                }
            }

            // A player other than 1 or 2, or a direction string that matches none of the cases, is
            // never blocked.
            return true;
        }
        /// <summary>
        /// Compares each character's 1-based cell with its 0-based ending cell plus one. It returns
        /// true only when both characters are on their goals at the same call. The level parameter
        /// is not read.
        /// </summary>
        public bool checkwin(int level)
        {
            bool player = false;
            bool mirror = false;
            if (playercell == new Point(endingCell.X + 1, endingCell.Y + 1))
            {
                player = true;
                // The tile numbers decode through getrightcell: 15 * 22 + 16 = 346 gives sheet
                // column 1, row 23 when occupied, and 345 gives column 0, row 23 otherwise.
                // Comparing before writing makes the "move" cue play only on the call where the
                // tile changes, not on every check.
                if (levelmapforeground[endingCell.X, endingCell.Y] != (15 * (23 - 1)) + 16)
                {
                    levelmapforeground[endingCell.X, endingCell.Y] = (15 * (23 - 1)) + 16;

                    if (soundOn)
                        soundBank.PlayCue("move");
                }
            }
            else
            {
                // Writes the unoccupied goal tile on every call, so the goal reverts as soon as
                // player 1 steps off it.
                levelmapforeground[endingCell.X, endingCell.Y] = (15 * (23 - 1)) + 15;
            }
            if (mirrorcell == new Point(endingCellMirror.X + 1, endingCellMirror.Y + 1))
            {
                mirror = true;
                // The mirror goal uses 15 * 23 + 3 = 348, giving column 3, row 23, when occupied,
                // and 347, giving column 2, row 23, when empty.
                if (levelmapforeground[endingCellMirror.X, endingCellMirror.Y] != (15 * (24 - 1)) + 3)
                {
                    levelmapforeground[endingCellMirror.X, endingCellMirror.Y] = (15 * (24 - 1)) + 3;
                    if (soundOn)
                        soundBank.PlayCue("move");
                }
            }
            else
            {
                levelmapforeground[endingCellMirror.X, endingCellMirror.Y] = (15 * (24 - 1)) + 2;
            }
            if (player == true && mirror == true)
                return true;
            else return false;
        }
        /// <summary>
        /// Records the completed level only on the first call, since bwin guards against calls made
        /// while the win persists. Per-level arrays are indexed by currentLevel - 1, so levels are
        /// numbered from 1.
        /// </summary>
        public void win()
        {
            if (bwin == false)
            {
                bwin = true;
                savedLevelCompleted[currentLevel - 1] = true;
                // A stored value of 0 means no result has been recorded yet, so the first
                // completion is always stored. After that, only lower times or step counts replace
                // it.
                if (timer < savedLevelTime[currentLevel - 1] || savedLevelTime[currentLevel - 1] == 0)
                    savedLevelTime[currentLevel - 1] = timer;
                if (steps < savedLevelSteps[currentLevel - 1] || savedLevelSteps[currentLevel - 1] == 0)
                    savedLevelSteps[currentLevel - 1] = steps;
                menuoption = 2;
                // Saving happens after the arrays are updated, so the new completion flag and best
                // results are included in what saveme writes.
                saveme();
                if (soundOn)
                    soundBank.PlayCue("win");
            }
        }
    }
}
