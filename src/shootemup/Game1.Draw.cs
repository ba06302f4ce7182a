/*
 * Renders one frame by branching on gamestate. The states are the splash logo (-1), the title
 * prompt (0 or below), the main menu (1), a level-select strip (2), the play board with its
 * end-of-level summary (3), a stats grid (4) and options (5). Every draw sits inside one
 * SpriteBatch Begin/End pair over a full-screen Background, so each later draw covers earlier
 * ones. Menu selection, scroll position, step and time counters and the saved and goal arrays are
 * only read here. In state 3, getrightcell is called before each cell so the frame fields it
 * leaves behind pick that cell's sprite.
 */
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace shootemup
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        protected override void Draw(GameTime gameTime)
        {
            // The clear colour only shows where the Background texture drawn below leaves gaps.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin();
            // i and j are the column and row counters for the two board passes in state 3;
            // location is the screen origin used by every full-screen overlay.
            int i = 0;
            int j = 0;
            Vector2 location = new Vector2(0, 0);

            spriteBatch.Draw(Background, location, Color.White);

            // The test uses <= 0, so the splash state -1 also draws the title screen, and the logo
            // is layered over it at the end of this method.
            if (gamestate <= 0)
            {
                spriteBatch.Draw(MainMenu, location, Color.White);
                spriteBatch.DrawString(fontMenu, "Press Start", new Vector2(512, 431), Color.Black);
            }
            else if (gamestate == 1)
            {
                spriteBatch.Draw(MainMenu, location, Color.White);

                // The cannot-purchase overlay appears only while the flag is set and the game runs
                // in trial mode.
                if (cannotPurchaseBool && Guide.IsTrialMode)
                {
                    spriteBatch.Draw(cannotPurchase, location, Color.White);
                }
                // The selected entry is wrapped in arrows; the unselected entry keeps three
                // leading spaces so its word stays in about the same place.
                if (menuoption == 1)
                    spriteBatch.DrawString(fontMenu, "-> Start <-", new Vector2(504, 350), Color.Black);
                else
                    spriteBatch.DrawString(fontMenu, "   Start", new Vector2(504, 350), Color.Black);

                if (menuoption == 2)
                    spriteBatch.DrawString(fontMenu, "-> Stats <-", new Vector2(505, 400), Color.Black);
                else
                    spriteBatch.DrawString(fontMenu, "   Stats", new Vector2(505, 400), Color.Black);

                if (menuoption == 3)
                    spriteBatch.DrawString(fontMenu, "-> Options <-", new Vector2(488, 450), Color.Black);
                else
                    spriteBatch.DrawString(fontMenu, "   Options", new Vector2(488, 450), Color.Black);

                // A full version has four entries with Exit as option 4; trial mode inserts
                // Purchase as option 4 and moves Exit to option 5, one row lower.
                if (!Guide.IsTrialMode)
                {
                    if (menuoption == 4)
                        spriteBatch.DrawString(fontMenu, "-> Exit <-", new Vector2(513, 500), Color.Black);
                    else
                        spriteBatch.DrawString(fontMenu, "   Exit", new Vector2(513, 500), Color.Black);
                }
                else
                {
                    if (menuoption == 4)
                        spriteBatch.DrawString(fontMenu, "-> Purchase <-", new Vector2(478, 500), Color.Black);
                    else
                        spriteBatch.DrawString(fontMenu, "   Purchase", new Vector2(478, 500), Color.Black);

                    if (menuoption == 5)
                        spriteBatch.DrawString(fontMenu, "-> Exit <-", new Vector2(513, 550), Color.Black);
                    else
                        spriteBatch.DrawString(fontMenu, "   Exit", new Vector2(513, 550), Color.Black);

                }
            }
            else if (gamestate == 2)
            {
                // Level thumbnails form a strip 700 px apart starting at x = 700 and shifted left
                // by currentPosition. For menuoption m with currentPosition = m * 700, map m-1
                // lands at 700 + (m-1)*700 - m*700 = 0, the left edge of the screen.
                for (int k = 0; k < NUMOFLEVELS; k++)
                {
                    spriteBatch.Draw(maps[k], new Vector2(700 + k * 700 - currentPosition, 0), Color.White);
                    // In trial mode the lock overlay covers every thumbnail from index 4 on, that
                    // is menuoption 5 and up.
                    if (Guide.IsTrialMode && k > 3)
                    {
                        spriteBatch.Draw(locked, new Vector2(700 + k * 700 - currentPosition, 0), Color.White);
                    }
                }
                // In trial mode the info panel is skipped for locked levels beyond the first four.
                if(!Guide.IsTrialMode || menuoption <= 4)
                {
                // The panel appears only once the strip has scrolled exactly onto the selected
                // level; while currentPosition is between stops only the thumbnails are drawn.
                if (menuoption * 700 == currentPosition)
                {
                    spriteBatch.Draw(LevelSelect, location, Color.White);

                    spriteBatch.DrawString(fontMenu, ("" + savedLevelSteps[menuoption - 1]), new Vector2(880, 125), Color.Black);
                    // Times are treated as milliseconds: dividing by 1000 and then 60 gives
                    // minutes, and dividing by 1000 then taking modulo 60 gives seconds, padded to
                    // two digits, so 125000 shows as 2:05.
                    spriteBatch.DrawString(fontMenu, ("" + (savedLevelTime[menuoption - 1] / 1000 / 60).ToString("0") + ":" + (savedLevelTime[menuoption - 1] / 1000 % 60).ToString("00")), new Vector2(880, 250), Color.Black);

                    // A saved value of 0 stands for no recorded run, as on the stats screen, so
                    // the goal is shown in that case. The steps medal is drawn only when 0 < saved
                    // <= goal.
                    if (savedLevelSteps[menuoption - 1] > goalLevelSteps[menuoption - 1] || savedLevelSteps[menuoption - 1] == 0)
                    {
                        spriteBatch.Draw(GoalSteps, location, Color.White);
                        spriteBatch.DrawString(fontMenu, ("" + goalLevelSteps[menuoption - 1]), new Vector2(902, 180), Color.Black);
                    }
                    else
                        spriteBatch.Draw(MedalSteps, location, Color.White);

                    // The same rule applies to time: the goal is shown when no time is saved or
                    // the best time is over goal, and the medal is shown otherwise.
                    if (savedLevelTime[menuoption - 1] > goalLevelTime[menuoption - 1] || savedLevelTime[menuoption - 1] == 0)
                    {
                        spriteBatch.Draw(GoalTime, location, Color.White);
                        spriteBatch.DrawString(fontMenu, ("" + (goalLevelTime[menuoption - 1] / 1000 / 60).ToString("0") + ":" + (goalLevelTime[menuoption - 1] / 1000 % 60).ToString("00")), new Vector2(902, 300), Color.Black);
                    }
                    else
                        spriteBatch.Draw(MedalTime, location, Color.White);

                    if (savedLevelCompleted[menuoption - 1])
                        spriteBatch.Draw(MedalWin, location, Color.White);

                    spriteBatch.DrawString(fontLarge, LevelNames[menuoption - 1], new Vector2(300,565), Color.Black);
                }
              }
            }
            else if (gamestate == 3)
            {
                // This first pass visits columns 0-25 of rows 0-14 and draws background then
                // foreground frames for each cell. When i reaches 26 the draw is skipped and the
                // next row starts. The non-short-circuit | keeps looping until i is 26 and j is
                // 15, so a final row at j = 15 is stepped through with no drawing.
                do
                {

                    if (i < 26 && j < 15)
                    {
                        // The frame coordinates read in the next two draws come from fields read
                        // after this call, so it has to run for each cell before that cell is
                        // drawn.
                        getrightcell(i, j);

                        // in game backgroud here
                        spriteBatch.Draw(picbackground, new Vector2(getposition(i), getposition(j)), new Rectangle(backgroundcurrentFrame.X * backgroundframeSize.X, backgroundcurrentFrame.Y * backgroundframeSize.Y, backgroundframeSize.X, backgroundframeSize.Y), Color.White);
                        // The source rectangle selects one frame of the sprite sheet: column X and
                        // row Y of the current frame times the frame size, one frame wide and
                        // high.
                        spriteBatch.Draw(picforeground, new Vector2(getposition(i), getposition(j)), new Rectangle(foregroundcurrentFrame.X * foregroundframeSize.X, foregroundcurrentFrame.Y * foregroundframeSize.Y, foregroundframeSize.X, foregroundframeSize.Y), Color.White);

                    }

                    // move the cell info along
                    if (i < 26)
                    {
                        i = i + 1;
                    }
                    else
                    {
                        if (j < 15)
                        {
                            i = 0;
                            j = j + 1;
                        }
                    }

                } while (i < 26 | j < 15);

                // The sprite with the smaller Y is drawn first, so whichever stands lower on
                // screen overlaps the other. The -110 and -150 offsets place each sprite's
                // top-left corner relative to its position point.
                if (playerposition.Y <= mirrorposition.Y)
                {
                    spriteBatch.Draw(picplayer, new Vector2(playerposition.X - 110, playerposition.Y - 150), new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y), Color.White);
                    spriteBatch.Draw(picmirror, new Vector2(mirrorposition.X - 110, mirrorposition.Y - 150), new Rectangle(mirrorcurrentFrame.X * mirrorframeSize.X, mirrorcurrentFrame.Y * mirrorframeSize.Y, mirrorframeSize.X, mirrorframeSize.Y), Color.White);
                }
                else
                {
                    spriteBatch.Draw(picmirror, new Vector2(mirrorposition.X - 110, mirrorposition.Y - 150), new Rectangle(mirrorcurrentFrame.X * mirrorframeSize.X, mirrorcurrentFrame.Y * mirrorframeSize.Y, mirrorframeSize.X, mirrorframeSize.Y), Color.White);
                    spriteBatch.Draw(picplayer, new Vector2(playerposition.X - 110, playerposition.Y - 150), new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y), Color.White);
                }

                // The counters are reset for a second pass over the same grid after the characters
                // are drawn.
                i = 0;
                j = 0;

                do
                {

                    if (i < 26 && j < 15)
                    {
                        getrightcell(i, j);

                        // Only cells whose value is 2 or -1 have their foreground drawn again, on
                        // top of the player and mirror, so those tiles hide the characters when
                        // they overlap.
                        if (checkValueOfCell(i, j) == 2 || checkValueOfCell(i, j) == -1)
                            spriteBatch.Draw(picforeground, new Vector2(getposition(i), getposition(j)), new Rectangle(foregroundcurrentFrame.X * foregroundframeSize.X, foregroundcurrentFrame.Y * foregroundframeSize.Y, foregroundframeSize.X, foregroundframeSize.Y), Color.White);
                    }

                    // move the cell info along
                    if (i < 26)
                    {
                        i = i + 1;
                    }
                    else
                    {
                        if (j < 15)
                        {
                            i = 0;
                            j = j + 1;
                        }
                    }

                } while (i < 26 | j < 15);

                // While the level is unfinished, the HUD shows live steps and time; after a win,
                // the summary screen is drawn instead.
                if (!bwin)
                {
                    spriteBatch.Draw(InGame, location, Color.White);
                    spriteBatch.DrawString(fontLarge, ("" + steps), new Vector2(1050, 80), Color.Black);
                    spriteBatch.DrawString(fontLarge, ("" + (timer / 1000 / 60).ToString("0") + ":" + (timer / 1000 % 60).ToString("00")), new Vector2(175, 80), Color.Black);

                    // A tutorialCounter of -1 means no tutorial image; any other value indexes the
                    // tutorial array.
                    if (tutorialCounter != -1)
                    {
                        spriteBatch.Draw(tutorial[tutorialCounter], new Vector2(0, 0), Color.White);
                    }
                }
                else 
                {
                    spriteBatch.Draw(EndGame, location, Color.White);
                    spriteBatch.DrawString(fontMenu, ("" + steps), new Vector2(580, 390), Color.Black);
                    spriteBatch.DrawString(fontMenu, ("" + (timer / 1000 / 60).ToString("0") + ":" + (timer / 1000 % 60).ToString("00")), new Vector2(580, 290), Color.Black);

                    // currentLevel is 1-based, hence the -1 index. Above the goal, the goal value
                    // is shown; at or under it, the steps medal and the saved best are shown.
                    if (steps > goalLevelSteps[currentLevel - 1])
                    {
                        spriteBatch.DrawString(fontsmall, "Goal", new Vector2(760, 350), Color.Black);
                        spriteBatch.DrawString(font, ("" + "   " + goalLevelSteps[currentLevel - 1]), new Vector2(760, 390), Color.Black);
                    }
                    else
                    {
                        // The summary screen draws its medals at (-71, -218), unlike the
                        // level-select panel, which draws them at the origin.
                        spriteBatch.Draw(MedalSteps, new Vector2(-71, -218), Color.White);
                        spriteBatch.DrawString(fontsmall, "Best", new Vector2(760, 350), Color.Black);
                        spriteBatch.DrawString(font, ("" + "   " + savedLevelSteps[currentLevel - 1]), new Vector2(760, 390), Color.Black);
                    }

                    // This applies the same goal-or-best rule to time, comparing the finished
                    // run's timer against the level's goal time.
                    if (timer > goalLevelTime[currentLevel - 1])
                    {
                        spriteBatch.DrawString(fontsmall, "Goal", new Vector2(760, 250), Color.Black);

                        spriteBatch.DrawString(font, ("" + "   " + (goalLevelTime[currentLevel - 1] / 1000 / 60).ToString("0") + ":" + (goalLevelTime[currentLevel - 1] / 1000 % 60).ToString("00")), new Vector2(760, 290), Color.Black);
                    }
                    else 
                    {
                        spriteBatch.Draw(MedalTime, new Vector2(-71, -218), Color.White);
                        spriteBatch.DrawString(fontsmall, "Best", new Vector2(760, 250), Color.Black);
                        spriteBatch.DrawString(font, ("" + "   " + (savedLevelTime[currentLevel - 1] / 1000 / 60).ToString("0") + ":" + (savedLevelTime[currentLevel - 1] / 1000 % 60).ToString("00")), new Vector2(760, 290), Color.Black);
                    }

                    spriteBatch.Draw(MedalWin, new Vector2(-71, -218), Color.White);

                    if (menuoption == 1)
                        spriteBatch.DrawString(fontMenu, "-> Retry <-", new Vector2(547, 475), Color.Black);
                    else
                        spriteBatch.DrawString(fontMenu, "   Retry", new Vector2(547, 475), Color.Black);

                    // On the last level there is no Next entry, so Menu becomes option 2 and takes
                    // the row Next would use.
                    if (currentLevel < NUMOFLEVELS)
                    {
                        if (menuoption == 2)
                            spriteBatch.DrawString(fontMenu, "-> Next <-", new Vector2(555, 525), Color.Black);
                        else
                            spriteBatch.DrawString(fontMenu, "   Next", new Vector2(555, 525), Color.Black);

                        if (menuoption == 3)
                            spriteBatch.DrawString(fontMenu, "-> Menu <-", new Vector2(555, 575), Color.Black);
                        else
                            spriteBatch.DrawString(fontMenu, "   Menu", new Vector2(555, 575), Color.Black);
                    }
                    else
                    {
                        if (menuoption == 2)
                            spriteBatch.DrawString(fontMenu, "-> Menu <-", new Vector2(555, 525), Color.Black);
                        else
                            spriteBatch.DrawString(fontMenu, "   Menu", new Vector2(555, 525), Color.Black);
                    }
                }
            }
            else if (gamestate == 4)
            {
                // Stats are laid out six per row, 200 px apart. For example, level index 7 sits in
                // column 1 of row 1, with steps at (275, 370) and time at (275, 410).
                spriteBatch.Draw(statsImage, location, Color.White);

                for (int k = 0; k < NUMOFLEVELS; k++)
                {
                    // Levels with no saved steps print Locked in the time slot and leave the steps
                    // slot empty.
                    if (savedLevelSteps[k] > 0)
                    {
                        spriteBatch.DrawString(font, ("" + savedLevelSteps[k]), new Vector2(75 + 200 * (k % 6), 170 + 200 * (k / 6)), Color.Black);
                        spriteBatch.DrawString(font, ("" + (savedLevelTime[k] / 1000 / 60).ToString("0") + ":" + (savedLevelTime[k] / 1000 % 60).ToString("00")), new Vector2(75 + 200 * (k % 6), 210 + 200 * (k / 6)), Color.Black);
                    }
                    else
                    {
                        spriteBatch.DrawString(font, "Locked", new Vector2(75 + 200 * (k % 6), 210 + 200 * (k / 6)), Color.Black);
                    }
                }
            }
            else if (gamestate == 5)
            {
                spriteBatch.Draw(MainMenu, location, Color.White);

                // The music and sound labels show the current value of each flag, not the value
                // that selecting the entry would set.
                if (musicOn)
                {
                    if (menuoption == 1)
                        spriteBatch.DrawString(fontMenu, "-> Music: On <-", new Vector2(474, 354), Color.Black);
                    else
                        spriteBatch.DrawString(fontMenu, "   Music: On", new Vector2(474, 354), Color.Black);
                }
                else
                {
                    if (menuoption == 1)
                        spriteBatch.DrawString(fontMenu, "-> Music: Off <-", new Vector2(474, 354), Color.Black);
                    else
                        spriteBatch.DrawString(fontMenu, "   Music: Off", new Vector2(474, 354), Color.Black);
                }

                if (soundOn)
                {
                    if (menuoption == 2)
                        spriteBatch.DrawString(fontMenu, "-> Sound: On <-", new Vector2(474, 404), Color.Black);
                    else
                        spriteBatch.DrawString(fontMenu, "   Sound: On", new Vector2(474, 404), Color.Black);
                }
                else
                {
                    if (menuoption == 2)
                        spriteBatch.DrawString(fontMenu, "-> Sound: Off <-", new Vector2(474, 404), Color.Black);
                    else
                        spriteBatch.DrawString(fontMenu, "   Sound: Off", new Vector2(474, 404), Color.Black);
                }

                // Only while Clear Stats is selected does areYouSure change its label to the
                // confirmation prompt; otherwise the plain label is shown.
                if (menuoption == 3)
                {
                    if(areYouSure)
                        spriteBatch.DrawString(fontMenu, "-> Are you sure? <-", new Vector2(446, 454), Color.Black);
                    else
                        spriteBatch.DrawString(fontMenu, "-> Clear Stats <-", new Vector2(456, 454), Color.Black);
                }
                else
                    spriteBatch.DrawString(fontMenu, "   Clear Stats", new Vector2(456, 454), Color.Black);

                if (menuoption == 4)
                    spriteBatch.DrawString(fontMenu, "-> Back <-", new Vector2(514, 504), Color.Black);
                else
                    spriteBatch.DrawString(fontMenu, "   Back", new Vector2(514, 504), Color.Black);

            }

            // The logo is drawn after every other branch, so in state -1 it covers the title
            // screen drawn earlier.
            if (gamestate == -1)
            {
                if (showlogo)
                {
                    //  extra black background to fade the logo up from instead of from the background
                    if (fadingIn)
                        spriteBatch.Draw(logo, location, Color.Black);

                    // Opacity is cast to int and used as the alpha channel of the tint, which
                    // scales how strongly the logo shows over what lies beneath.
                    spriteBatch.Draw(logo, location, new Color(255, 255, 255, (int)opacity));
                }
            }

            // End flushes every queued sprite and string, so all draws for the frame must come
            // before it.
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
