/*
 * Holds Game1 helpers for random numbers, reading the foreground tile map, fading, purchase checks
 * and saving per-level progress through EasyStorage. setsavedevice must run first: it publishes
 * the device in Global.SaveDevice, which saveme and loadme then use. Progress lives in three
 * arrays indexed by level. saveFileAction writes them as plain text lines, and loadme parses them
 * back in the same order.
 */
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using EasyStorage;

namespace shootemup
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// It is static, so every Game1 instance draws from the same sequence.
        /// </summary>
        static Random generator = new Random();

        /// <summary>
        /// One Random, seeded once, serves every call. The lower bound is inclusive and the upper
        /// bound exclusive.
        /// </summary>
        public int getnewrandom(int min, int max)
        {

            int newrandomgenerated = generator.Next(min, max);

            return newrandomgenerated;

        }

        /// <summary>
        /// Maps the foreground tile at column x, row y to a class code from -1 to 4. Tiles 38 and
        /// 39 give -1. Any tile outside the long exclusion list gives 1. The listed tiles give 2,
        /// except that tile 2 gives 3 and tile 3 gives 4. Every other listed tile gives 0. For
        /// example, tile 100 gives 1, tile 20 gives 0 because it falls in the excluded 15–26 range,
        /// and tile 207 gives 2.
        /// </summary>
        public int checkValueOfCell(int x, int y)
        {
            int temp;

            temp = levelmapforeground[x, y];

            if ((temp == 38) || (temp == 39))
            {
                return -1;
            }

            // The order of these tests matters. Every value that a later test checks is excluded
            // here, so it never returns 1.
            if ((temp!=23)&&(temp!=24)&&(temp!=40)&&(temp!=43)&&(!((temp>=15)&&(temp<=26)))&&(temp!=221)&&(temp!=222)&&(temp!=208)&&(temp!=223)&&(temp!=224)&&(temp!=186)&&(temp!=187)&&(temp!=188)&&(temp!=189)&&(temp!=205)&&(temp!=18)&&(temp!=120)&&(temp!=121)&&(temp!=30)&&(temp!=107)&&(temp!=108)&&(temp!=109)&&(temp!=110)&&(temp!=124)&&(temp!=125)&&(temp!=126)&&(temp!=127)&&(temp!=128)&&(temp!=97)&&(temp!=220)&&(temp!=256)&&(temp!=258)&&(temp!=259)&&(temp!=285)&&(temp!=286)&&(temp!=287)&&(temp!=288)&&(temp!=274)&&(temp!=289)&&(temp!=330)&&(temp!=331)&&(temp!=332)&&(temp!=282)&&(temp!=283)&&(temp!=307)&&(temp!=322)&&(temp!=303)&&(temp!=305)&&(temp!=318)&&(temp!=320)&&(temp!=333)&&(temp!=334)&&(temp!=335)&&(temp!=308)&&(temp!=309)&&(temp!=304)&&(temp!=10)&&(temp!=17)&&(temp!=16)&&(temp!=41)&&(temp!=22)&&(temp!=27)&&(temp!=42)&&(temp!=26)&&(temp!=207)&&(temp!=209)&&(temp!=105)&&(temp!=106)&&(temp!=122)&&(temp!=111)&&(temp!=112)&&(temp!=113)&&(temp!=82)&&(temp!=225)&&(temp!=226)&&(temp!=227)&&(temp!=240)&&(temp!=241)&&(temp!=242)&&(temp!=243)&&(temp!=244)&&(temp!=270)&&(temp!=271)&&(temp!=272)&&(temp!=273)&&(temp!=2)&&(temp!=3))  
            {
                return 1;
            }

            if ((temp == 207) || (temp == 209) || (temp == 105) || (temp == 106) || (temp == 122) || (temp == 111) ||
                (temp==112) || (temp==113) || (temp==82) || (temp==225) || (temp==226) || (temp==227) ||
                (temp==240) || (temp==241) || (temp==242) || (temp==243) || (temp==244) || (temp==270) ||
                (temp==271) || (temp==272) || (temp==273))
            {
                return 2;
            }

            if (temp == 2)
            {
                return 3;
            }

            if (temp == 3)
            {
                return 4;
            }

            return 0;
        }

        /// <summary>
        /// These handlers are static, so one delegate instance is shared by every subscription.
        /// Both the cancel handler and the disconnect handler answer with Force.
        /// </summary>
        static EventHandler<SaveDeviceEventArgs> deviceSelectorCanceledHandler =
           delegate (object sender, SaveDeviceEventArgs e)
           {
               e.Response = SaveDeviceEventResponse.Force;
           };

        static EventHandler<SaveDeviceEventArgs> deviceDisconnectedHandler =
            delegate (object sender, SaveDeviceEventArgs e)
            {
                e.Response = SaveDeviceEventResponse.Force;
            };

        static EventHandler<EventArgs> deviceSelectedHandler =
            delegate (object sender, EventArgs e)
            {
                // The device that raised the event replaces whatever Global.SaveDevice held
                // before.
                Global.SaveDevice = (SaveDevice)sender;
            };

        public void setsavedevice()
        {

            // The supported languages are set before the SharedSaveDevice is created.
            EasyStorageSettings.SetSupportedLanguages(
            Language.English,
            Language.French,
            Language.Spanish);

            IAsyncSaveDevice device;

            SharedSaveDevice sharedDevice = new SharedSaveDevice();
            // The device is added to Components so that the game updates it each frame.
            Components.Add(sharedDevice);
            device = sharedDevice;


            sharedDevice.DeviceSelectorCanceled += deviceSelectorCanceledHandler;
            sharedDevice.DeviceDisconnected += deviceDisconnectedHandler;

            sharedDevice.PromptForDevice();

            sharedDevice.DeviceSelected += deviceSelectedHandler;

            // Make the device available globally
            Global.SaveDevice = sharedDevice;
        }

        private void saveFileAction(Stream stream)
        {
            // Each level takes three lines, in the order completed, steps, time. That makes 3 ×
            // NUMOFLEVELS lines in all. loadme reads the lines back in this exact order.
            using (StreamWriter writer = new StreamWriter(stream))
            {
                for (int i = 0; i < NUMOFLEVELS; i++)
                {
                    writer.WriteLine(savedLevelCompleted[i]);
                    writer.WriteLine(savedLevelSteps[i]);
                    writer.WriteLine(savedLevelTime[i]);
                }
            }
        }

        public void saveme()
        {
            if (Global.SaveDevice.IsReady)
            {
                // The save runs asynchronously. saveFileAction receives the open stream.
                Global.SaveDevice.SaveAsync(Global.containerName, Global.fileName_options, saveFileAction);
            }
        }

        public void loadme()
        {
            // Saved progress is loaded only outside trial mode.
            if (Guide.IsTrialMode == false)
            {
                if (Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options))
                {
                    Global.SaveDevice.Load(Global.containerName, Global.fileName_options, delegate (Stream
                    stream)
                    {
                        // Boolean.Parse and int.Parse throw on malformed text, and on the null
                        // that ReadLine returns once the file runs out of lines.
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            for (int i = 0; i < NUMOFLEVELS; i++)
                            {
                                savedLevelCompleted[i] = Boolean.Parse(reader.ReadLine());
                                savedLevelSteps[i] = int.Parse(reader.ReadLine());
                                savedLevelTime[i] = int.Parse(reader.ReadLine());
                            }
                        }
                    });

                    // operationPending is cleared only when a save file exists. Otherwise the flag
                    // keeps its value.
                    operationPending = false;
                }
            }
        }

        

        /// <summary>
        /// Zeroes every level's stats and then persists them. If the device isn't ready, the reset
        /// stays in memory only.
        /// </summary>
        public void resetStats()
        {
            // logic on what happens when they reset stats
            for (int i = 0; i < NUMOFLEVELS; i++)
            {
                savedLevelCompleted[i] = false;
                savedLevelSteps[i] = 0;
                savedLevelTime[i] = 0;
            }

            saveme();
        }

        /// <summary>
        /// Call this once per frame. Opacity moves in steps of 3, so starting from 0 it takes 85
        /// calls to reach 255, and the next call clears fadingIn.
        /// </summary>
        public void fade()
        {
            if (fadingIn == true)
            {
                if (opacity < 255)
                {
                    opacity = (byte)(opacity + 3);
                }
                else
                {
                    fadingIn = false;
                }
            }

            // A fade-out runs only after any fade-in has finished.
            if (fadingOut == true && fadingIn == false)
            {
                if (opacity > 0)
                {
                    opacity = (byte)(opacity - 3);
                }
                else
                {
                    fadingOut = false;
                }
            }
        }

        public static bool CanPlayerBuyGame(PlayerIndex player)
        {
            // There is no gamer when no one is signed in at that index, so the method returns
            // false.
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            if (gamer == null)
                return false;

            return gamer.Privileges.AllowPurchaseContent;
        }
    }
}
