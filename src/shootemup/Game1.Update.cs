/*
 * Runs one frame of a grid puzzle game that is driven by the integer gamestate. A timed logo with
 * fades comes first. Then the game waits for a Start press (or Enter) to claim a controller, and
 * after that runs a main menu (1), a sliding level select (2), play (3), a screen reached as state
 * 4 and an options page (5). Button presses are edge-detected by comparing this frame's keyboard
 * and pad state with the previous frame's. During play one input moves two characters, the player
 * and a mirror whose horizontal direction is reversed. The sections run in a fixed order, so a
 * state change made in one section is seen by the sections after it in the same frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EasyStorage;
using Microsoft.Xna.Framework.Media;

namespace shootemup
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Called once per frame by the XNA game loop. The state checks below are separate ifs
        /// rather than one chain, so a transition such as menu to level select can be handled by
        /// the later navigation code in the same frame.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // The old keyboard state must be saved before the new one is read. Key actions fire on
            // release, which is detected as up now and down last frame.
            lastkeyState = keyState;
            keyState = Keyboard.GetState();
            // Snapshot of the pad state from before the lock-in section refreshes currentState. A,
            // B and D-pad presses count only when they are pressed now and were released in this
            // snapshot.
            GamePadState lastState = currentState;

            // LOGO //

            if (showlogo)
            {
                // This test runs before the timer advances and before fadingOut is raised. So the
                // logo is dismissed on a later frame than the one where logotimer first passes
                // 3000, and only once fadingOut is clear again.
                if (!fadingIn && !fadingOut && logotimer > 3000)
                {
                    showlogo = false;
                    fadingIn = true;
                }

                if (!fadingIn)
                {
                    // The timer is frozen while fading in. At about 16 ms per frame it passes 3000
                    // after 188 frames (188 × 16 = 3008).
                    logotimer += gameTime.ElapsedGameTime.Milliseconds;
                }

                if (logotimer > 3000 && !fadingOut)
                {
                    fadingOut = true;
                }

                fade();
            }
            else
            {
                // WAIT FOR PLAYERS //
                if (gamestate == -1)
                {
                    // gamestate is -1 only until the logo ends, so this branch starts the music on
                    // exactly one frame even though the else path runs every frame after that.
                    gamestate = 0;
                    musicCue.Play();
                }

            }

            // WAIT FOR PLAYERS //

            if (gamestate == 0)
            {
                // Releasing Enter on the keyboard also claims controller one; that release is used
                // up here, so the menu below does not confirm its first item with it. Each block
                // below rechecks gamestate == 0, so when several Start buttons are down in the same
                // frame, the first pad tested wins and the later ones cannot overwrite the choice.
                if ((keyState.IsKeyUp(Keys.Enter) && lastkeyState.IsKeyDown(Keys.Enter)) || GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed)
                {
                    if (gamestate == 0)
                    {
                        gamestate = 1;
                        lastkeyState = keyState;
                        this.player = 1;
                        this.setsavedevice();
                        if (soundOn)
                            soundBank.PlayCue("move");
                    }
                }

                // Pads Two to Four respond only to Start. The keyboard always claims player one.
                if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed)
                {
                    if (gamestate == 0)
                    {
                        gamestate = 1;
                        this.player = 2;
                        this.setsavedevice();
                        if (soundOn)
                            soundBank.PlayCue("move");
                    }
                }

                if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed)
                {
                    if (gamestate == 0)
                    {
                        gamestate = 1;
                        this.player = 3;
                        this.setsavedevice();
                        if (soundOn)
                            soundBank.PlayCue("move");
                    }
                }

                if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed)
                {
                    if (gamestate == 0)
                    {
                        gamestate = 1;
                        this.player = 4;
                        this.setsavedevice();
                        if (soundOn)
                            soundBank.PlayCue("move");
                    }
                }
            }

            // LOCK IN GAMEPAD //

            if (this.player == 1)
            {
                // Only the claimed pad is read into currentState. If player is none of 1 to 4,
                // currentState and playerplayer keep their earlier values, and the later edge
                // tests compare that state with itself.
                currentState = GamePad.GetState(PlayerIndex.One);
                playerplayer = PlayerIndex.One;
            }
            else if (this.player == 2)
            {
                currentState = GamePad.GetState(PlayerIndex.Two);
                playerplayer = PlayerIndex.Two;
            }
            else if (this.player == 3)
            {
                currentState = GamePad.GetState(PlayerIndex.Three);
                playerplayer = PlayerIndex.Three;
            }
            else if (this.player == 4)
            {
                currentState = GamePad.GetState(PlayerIndex.Four);
                playerplayer = PlayerIndex.Four;
            }

            // MENU //

            if (gamestate == 1)
            {
            }

            // LEVEL SELECT //

            else if (gamestate == 2)
            {
                // The level-select strip slides toward an offset of 700 per level, faster when
                // further away. For example, going to option 3 from position 0 leaves 2100 to
                // cover: 100 per frame for 7 frames down to 1400, then 50 per frame for 14 frames
                // down to 700, then 25 per frame for 28 frames.
                int realDeal = menuoption * 700 - currentPosition;
                int howfar = Math.Abs(realDeal);
                if (howfar > 1400)
                    howfar = 100;
                else if (howfar > 700)
                    howfar = 50;
                else
                    howfar = 25;
                if (realDeal > 0)
                {
                    currentPosition += howfar;
                }
                else if (realDeal < 0)
                    currentPosition -= howfar;
            }

            // ON A LEVEL //

            else if (gamestate == 3) // gamestate == playing
            {

                // The level timer starts with the first move, because startTimer latches here and
                // is never cleared in this method. It stops once bwin is set.
                if (!bwin && startTimer)
                    timer += gameTime.ElapsedGameTime.Milliseconds;

                // Whether each character is moving comes from the direction flags left by earlier
                // frames. New input is blocked until both characters have finished their slides.
                if (goingdown || goingup || goingleft || goingright)
                {
                    ismoving = true;
                    startTimer = true;
                }
                else
                {
                    ismoving = false;
                }

                if (goingdown1 || goingup1 || goingleft1 || goingright1)
                {
                    ismoving1 = true;
                }
                else
                {
                    ismoving1 = false;
                }

                if (!bwin)
                {
                    Boolean move = false;
                    //START KEYBOARD INPUT
                    if (tutorialCounter == -1)
                    {
                        // Movement input is read only after the tutorial has ended
                        // (tutorialCounter -1) and while neither character is sliding. The else-if
                        // chain takes one direction per frame, with priority W, A, S, D. Keys and
                        // stick are read as held, not as edges, so holding a direction repeats the
                        // step as soon as the previous slide ends.
                        if ((keyState.IsKeyDown(Keys.W) || GamePad.GetState(playerplayer).ThumbSticks.Left.Y > 0.5f) && !ismoving && !ismoving1)
                        {
                            currentFrame.Y = 0;
                            mirrorcurrentFrame.Y = 0;

                            // Each character is tested on its own through checkforcollision, so
                            // one can move while the other is blocked. The step still counts if
                            // either one moves.
                            if (checkforcollision(1, "up"))
                            {
                                move = true;
                                goingup = true;
                                playercell.Y--;
                            }

                            if (checkforcollision(2, "up"))
                            {
                                move = true;
                                goingup1 = true;
                                mirrorcell.Y--;
                            }
                        }
                        else if ((keyState.IsKeyDown(Keys.A) || GamePad.GetState(playerplayer).ThumbSticks.Left.X < -0.5f) && !ismoving && !ismoving1)
                        {
                            // The sprite rows for facing are up 0, right 1, down 2 and left 3 for
                            // the player. The mirror gets the horizontally swapped row, so it
                            // faces the way it actually moves.
                            currentFrame.Y = 3;
                            mirrorcurrentFrame.Y = 1;

                            if (checkforcollision(1, "left"))
                            {

                                move = true;
                                goingleft = true;
                                playercell.X--;
                            }


                            if (checkforcollision(2, "left"))
                            {

                                move = true;
                                goingleft1 = true;
                                // Left input moves the mirror one cell right, in step with
                                // goingleft1 adding to mirrorposition.X further down.
                                mirrorcell.X++;
                            }
                        }
                        else if ((keyState.IsKeyDown(Keys.S) || GamePad.GetState(playerplayer).ThumbSticks.Left.Y < -0.5f) && !ismoving && !ismoving1)
                        {
                            currentFrame.Y = 2;
                            mirrorcurrentFrame.Y = 2;

                            if (checkforcollision(1, "down"))
                            {


                                move = true;
                                goingdown = true;
                                playercell.Y++;
                            }


                            if (checkforcollision(2, "down"))
                            {


                                move = true;
                                goingdown1 = true;
                                mirrorcell.Y++;
                            }
                        }
                        else if ((keyState.IsKeyDown(Keys.D) || GamePad.GetState(playerplayer).ThumbSticks.Left.X > 0.5f) && !ismoving && !ismoving1)
                        {
                            currentFrame.Y = 1;
                            mirrorcurrentFrame.Y = 3;

                            if (checkforcollision(1, "right"))
                            {

                                move = true;
                                goingright = true;
                                playercell.X++;
                            }

                            if (checkforcollision(2, "right"))
                            {

                                move = true;
                                goingright1 = true;
                                mirrorcell.X--;
                            }
                        }
                    }

                    //END KEYBOARD INPUT
                    if (move)
                    {
                        // One step is counted per accepted input, even when both characters moved.
                        move = false;
                        steps++;
                    }

                }

                // A slide covers 2 pixels per frame for 25 frames, which is 50 pixels per cell. It
                // advances the animation on counts 5, 10, 15, 20 and 25. On the 26th frame the
                // flag is cleared and the counter reset. The player's four directions share
                // movementcounter, which works because input allows only one direction at a time.
                if (goingdown)
                {
                    if (movementcounter < 25)
                    {
                        playerposition.Y += 2;
                        movementcounter++;
                        if (movementcounter == 5 ||
                            movementcounter == 10 ||
                            movementcounter == 15 ||
                            movementcounter == 20 ||
                            movementcounter == 25)
                        {
                            animateme();
                        }
                    }
                    else
                    {
                        goingdown = false;
                        movementcounter = 0;
                    }
                }

                // The mirror has its own counter, so its slide runs alongside the player's when
                // both start together and runs alone when only the mirror moved.
                if (goingdown1)
                {
                    if (movementcounter1 < 25)
                    {
                        mirrorposition.Y += 2;
                        movementcounter1++;
                        if (movementcounter1 == 5 ||
                            movementcounter1 == 10 ||
                            movementcounter1 == 15 ||
                            movementcounter1 == 20 ||
                            movementcounter1 == 25)
                        {
                            // animateme is called for either character, so when both slide it runs
                            // twice on each of those frames.
                            animateme();
                        }
                    }
                    else
                    {
                        goingdown1 = false;
                        movementcounter1 = 0;
                    }
                }

                if (goingup)
                {
                    if (movementcounter < 25)
                    {
                        playerposition.Y -= 2;
                        movementcounter++;
                        if (movementcounter == 5 ||
                            movementcounter == 10 ||
                            movementcounter == 15 ||
                            movementcounter == 20 ||
                            movementcounter == 25)
                        {
                            animateme();
                        }
                    }
                    else
                    {
                        goingup = false;
                        movementcounter = 0;
                    }
                }

                if (goingup1)
                {
                    if (movementcounter1 < 25)
                    {
                        mirrorposition.Y -= 2;
                        movementcounter1++;
                        if (movementcounter1 == 5 ||
                            movementcounter1 == 10 ||
                            movementcounter1 == 15 ||
                            movementcounter1 == 20 ||
                            movementcounter1 == 25)
                        {
                            animateme();
                        }
                    }
                    else
                    {
                        goingup1 = false;
                        movementcounter1 = 0;
                    }
                }

                if (goingright)
                {
                    if (movementcounter < 25)
                    {
                        playerposition.X += 2;
                        movementcounter++;
                        if (movementcounter == 5 ||
                            movementcounter == 10 ||
                            movementcounter == 15 ||
                            movementcounter == 20 ||
                            movementcounter == 25)
                        {
                            animateme();
                        }
                    }
                    else
                    {
                        goingright = false;
                        movementcounter = 0;
                    }
                }

                if (goingright1)
                {
                    if (movementcounter1 < 25)
                    {
                        // The mirror's right flag moves it toward smaller X, matching
                        // mirrorcell.X-- when the input was D.
                        mirrorposition.X -= 2;
                        movementcounter1++;
                        if (movementcounter1 == 5 ||
                            movementcounter1 == 10 ||
                            movementcounter1 == 15 ||
                            movementcounter1 == 20 ||
                            movementcounter1 == 25)
                        {
                            animateme();
                        }
                    }
                    else
                    {
                        goingright1 = false;
                        movementcounter1 = 0;
                    }
                }

                if (goingleft)
                {
                    if (movementcounter < 25)
                    {
                        playerposition.X -= 2;
                        movementcounter++;
                        if (movementcounter == 5 ||
                            movementcounter == 10 ||
                            movementcounter == 15 ||
                            movementcounter == 20 ||
                            movementcounter == 25)
                        {
                            animateme();
                        }
                    }
                    else
                    {
                        goingleft = false;
                        movementcounter = 0;
                    }
                }

                if (goingleft1)
                {
                    if (movementcounter1 < 25)
                    {
                        mirrorposition.X += 2;
                        movementcounter1++;
                        if (movementcounter1 == 5 ||
                            movementcounter1 == 10 ||
                            movementcounter1 == 15 ||
                            movementcounter1 == 20 ||
                            movementcounter1 == 25)
                        {
                            animateme();
                        }
                    }
                    else
                    {
                        goingleft1 = false;
                        movementcounter1 = 0;
                    }
                }

                // The win check runs on every playing frame, including frames in mid-slide and
                // frames after a win.
                if (this.checkwin(1))
                {
                    win();
                }

            }

            // EXECUTE MENU OPTIONS //

            if ((keyState.IsKeyUp(Keys.Enter) && lastkeyState.IsKeyDown(Keys.Enter)) ||
                (currentState.Buttons.A == ButtonState.Pressed && lastState.Buttons.A == ButtonState.Released))
            {
                // Main menu: item 1 opens level select and item 2 opens state 4. If loadme throws,
                // saveme is called instead. In trial mode item 4 is purchase and item 5 is exit;
                // otherwise item 4 is exit.
                if (gamestate == 1)
                {
                    if (soundOn)
                        soundBank.PlayCue("move");

                    if (menuoption == 1)
                    {
                        gamestate = 2;
                        try
                        {
                            this.loadme();
                        }
                        catch
                        {
                            this.saveme();
                        }
                        // Cleared whenever the menu is left, so the cannot-purchase notice does
                        // not carry over to the next visit.
                        this.cannotPurchaseBool = false;
                    }
                    else if (menuoption == 2)
                    {
                        gamestate = 4;
                        try
                        {
                            this.loadme();
                        }
                        catch
                        {
                            this.saveme();
                        }
                        this.cannotPurchaseBool = false;
                    }
                    else if (menuoption == 3)
                    {
                        gamestate = 5;
                        menuoption = 1;
                        cannotPurchaseBool = false;
                    }
                    else if ((!Guide.IsTrialMode && menuoption == 4) || (Guide.IsTrialMode && menuoption == 5))
                        Exit();
                    else if (Guide.IsTrialMode && menuoption == 4)
                    {
                        // When the claimed player cannot buy the game, a flag is set instead of
                        // opening the Marketplace.
                        if (!this.CanPlayerBuyGame(playerplayer))
                            this.cannotPurchaseBool = true;
                        else
                            Guide.ShowMarketplace(playerplayer);
                    }
                }
                else if (gamestate == 2)
                {
                    // In trial mode, levels 5 and above can be scrolled to but not entered;
                    // confirming on them does nothing.
                    if (!(Guide.IsTrialMode && (menuoption >= 5)))
                    {
                        if (soundOn)
                            soundBank.PlayCue("move");

                        // The chosen level number is the menu option. Only level 1 starts the
                        // tutorial at 0; any other level sets -1, which enables movement at once.
                        currentLevel = menuoption;
                        setlevel(menuoption);
                        currentFrame.Y = 2;
                        mirrorcurrentFrame.Y = 2;
                        gamestate = 3;

                        if (menuoption == 1)
                            tutorialCounter = 0;
                        else
                            tutorialCounter = -1;
                    }
                }
                else if (gamestate == 3 && tutorialCounter != -1)
                {
                    if (soundOn)
                        soundBank.PlayCue("move");

                    // Each confirm moves the tutorial on one page. It ends after three: 0 → 1 → 2
                    // → 3, and 3 becomes -1.
                    tutorialCounter++;

                    if (tutorialCounter == 3)
                        tutorialCounter = -1;
                }
                else if (gamestate == 3 && bwin)
                {
                    // Win screen: 1 retries the level, 2 goes to the next level and 3 returns to
                    // level select. On the last level there is no next, so 2 returns instead.
                    if (menuoption == 1)
                    {
                        setlevel(currentLevel);
                        if (soundOn)
                            soundBank.PlayCue("move");
                    }
                    else if (menuoption == 2 && currentLevel < NUMOFLEVELS)
                    {
                        // The increment happens inside the call, so setlevel receives the new
                        // number. For example, level 4 calls setlevel(5) and currentLevel becomes
                        // 5. Below 25 is a separate cap from NUMOFLEVELS.
                        if (currentLevel < 25)
                            setlevel(currentLevel += 1);
                        if (soundOn)
                            soundBank.PlayCue("move");
                    }
                    else if ((menuoption == 3 && currentLevel < NUMOFLEVELS) || (menuoption == 2 && currentLevel == NUMOFLEVELS))
                    {
                        if (soundOn)
                            soundBank.PlayCue("stamp");
                        // The level-select strip slides to the level just played.
                        menuoption = currentLevel;
                        gamestate = 2;
                    }
                }
                else if (gamestate == 5)
                {
                    // Options: 1 toggles music by pausing or resuming the cue, and 2 toggles
                    // sound. The click plays only when sound ends up on, so switching sound off is
                    // silent.
                    if (menuoption == 1)
                    {
                        if (musicOn)
                        {
                            musicOn = false;
                            musicCue.Pause();
                        }
                        else
                        {
                            musicOn = true;
                            musicCue.Resume();
                        }
                        if (soundOn)
                            soundBank.PlayCue("move");
                    }
                    else if (menuoption == 2)
                    {
                        soundOn = soundOn ? false : true;
                        if (soundOn)
                            soundBank.PlayCue("move");
                    }
                    else if (menuoption == 3)
                    {
                        // Resetting stats takes two confirms in a row. The first sets areYouSure.
                        // Up, Down or Back clears it again.
                        if (areYouSure)
                        {
                            resetStats();
                            areYouSure = false;
                        }
                        else
                            areYouSure = true;
                        if (soundOn)
                            soundBank.PlayCue("move");
                    }
                    else if (menuoption == 4)
                    {
                        // menuoption stays at 4, so the main menu opens with its fourth item
                        // selected.
                        gamestate = 1;
                        if (soundOn)
                            soundBank.PlayCue("stamp");
                    }
                }
            }

            // GO BACK PAGE //

            if ((keyState.IsKeyUp(Keys.Back) && lastkeyState.IsKeyDown(Keys.Back)) || (currentState.Buttons.B == ButtonState.Pressed && lastState.Buttons.B == ButtonState.Released))
            {
                // Back goes up one level: 1 → 0 (the controller can then be claimed again), 2 → 1,
                // 3 → 2 with the strip on the current level, and 4 or 5 → 1. In state 0 it does
                // nothing.
                areYouSure = false;
                if (gamestate == 1)
                {
                    if (soundOn)
                        soundBank.PlayCue("stamp");

                    gamestate = 0;
                    menuoption = 1;
                }
                else if (gamestate == 2)
                {
                    gamestate = 1;
                    menuoption = 1;
                    if (soundOn)
                        soundBank.PlayCue("stamp");
                }
                else if (gamestate == 3)
                {
                    gamestate = 2;
                    menuoption = currentLevel;
                    if (soundOn)
                        soundBank.PlayCue("stamp");
                }
                else if (gamestate == 4)
                {
                    gamestate = 1;
                    if (soundOn)
                        soundBank.PlayCue("stamp");
                }
                else if (gamestate == 5)
                {
                    gamestate = 1;
                    if (soundOn)
                        soundBank.PlayCue("stamp");
                }
            }

            // MENU BUTTON USAGE //

            if (timeframe < 500)
                timeframe += gameTime.ElapsedGameTime.Milliseconds;
            // timeframe stops growing once it reaches 500 ms. Navigation fires only when it has
            // reached timeframewait, and firing resets it. Keys and the D-pad fire on edges, but
            // the stick is read as held, so holding it repeats once per wait.
            if ((keyState.IsKeyUp(Keys.Up) && lastkeyState.IsKeyDown(Keys.Up)) || GamePad.GetState(playerplayer).ThumbSticks.Left.Y > 0.5f || (currentState.DPad.Up == ButtonState.Pressed && lastState.DPad.Up == ButtonState.Released))
            {
                if (timeframe >= timeframewait)
                {
                    timeframe = 0;
                    // Upward movement stops at item 1 in the menu, in options and on the win
                    // screen. timeframe is reset even when no option changes, for example while
                    // the stick moves the player during play.
                    if ((gamestate == 5 && menuoption > 1) || (gamestate == 1 && menuoption > 1) || (gamestate == 3 && menuoption > 1 && bwin))
                    {
                        menuoption--;
                        areYouSure = false;
                        if (soundOn)
                        soundBank.PlayCue("click");
                    }
                }
            }
            if ((keyState.IsKeyUp(Keys.Down) && lastkeyState.IsKeyDown(Keys.Down)) || GamePad.GetState(playerplayer).ThumbSticks.Left.Y < -0.5f || (currentState.DPad.Down == ButtonState.Pressed && lastState.DPad.Down == ButtonState.Released))
            {
                if (timeframe >= timeframewait)
                {
                    timeframe = 0;
                    // Upper bounds: options has 4 items, the menu 5 in trial mode or 4 otherwise,
                    // and the win screen 3, or 2 on the last level.
                    if ((gamestate == 5 && menuoption < 4) || (gamestate == 1 && menuoption < 5 && Guide.IsTrialMode) || (gamestate == 1 && menuoption < 4 && !Guide.IsTrialMode) || (gamestate == 3 && menuoption < 3 && bwin && currentLevel < NUMOFLEVELS) || (gamestate == 3 && menuoption < 2 && bwin && currentLevel == NUMOFLEVELS))
                    {
                        menuoption++;
                        areYouSure = false;
                        if (soundOn)
                        soundBank.PlayCue("click");
                    }
                }
            }
            if ((keyState.IsKeyUp(Keys.Left) && lastkeyState.IsKeyDown(Keys.Left)) || GamePad.GetState(playerplayer).ThumbSticks.Left.X < -0.5f || (currentState.DPad.Left == ButtonState.Pressed && lastState.DPad.Left == ButtonState.Released))
            {
                if (timeframe >= timeframewait)
                {
                    timeframe = 0;
                    // Left and Right pick a level from 1 to NUMOFLEVELS. The slide code above then
                    // moves the strip toward the new choice.
                    if (gamestate == 2)
                    {
                        if (menuoption > 1)
                        {
                            menuoption--;
                            if (soundOn)
                                soundBank.PlayCue("click");
                        }
                    }
                    // On the options page, Left toggles music or sound just as confirming does.
                    if (gamestate == 5)
                    {
                        if (menuoption == 1)
                        {
                            if (musicOn)
                            {
                                musicOn = false;
                                musicCue.Pause();
                            }
                            else
                            {
                                musicOn = true;
                                musicCue.Resume();
                            }
                            if (soundOn)
                                soundBank.PlayCue("move");
                        }
                        else if (menuoption == 2)
                        {
                            soundOn = soundOn ? false : true;
                            if (soundOn)
                                soundBank.PlayCue("move");
                        }
                    }
                }
            }
            if ((keyState.IsKeyUp(Keys.Right) && lastkeyState.IsKeyDown(Keys.Right)) || GamePad.GetState(playerplayer).ThumbSticks.Left.X > 0.5f || (currentState.DPad.Right == ButtonState.Pressed && lastState.DPad.Right == ButtonState.Released))
            {
                if (timeframe >= timeframewait)
                {
                    timeframe = 0;
                    if (gamestate == 2)
                    {
                        if (menuoption < NUMOFLEVELS)
                        {
                            menuoption++;
                            if (soundOn)
                                soundBank.PlayCue("click");
                                  
                        }
                    }
                    if (gamestate == 5)
                    {
                        if (menuoption == 1)
                        {
                            if (musicOn)
                            {
                                musicOn = false;
                                musicCue.Pause();
                            }
                            else
                            {
                                musicOn = true;
                                musicCue.Resume();
                            }
                            if (soundOn)
                                soundBank.PlayCue("move");
                        }
                        else if (menuoption == 2)
                        {
                            // The same sound toggle as in the confirm handler, written as an
                            // if/else.
                            if (soundOn)
                                soundOn = false;
                            else
                                soundOn = true;
                            if (soundOn)
                                soundBank.PlayCue("move");
                        }
                    }
                }
            }
            
            // Lets the XNA base class update any registered game components after this frame's
            // logic.
            base.Update(gameTime);
        }
    }
}
