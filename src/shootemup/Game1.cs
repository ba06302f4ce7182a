/*
 * Holds all the game's state in one partial class and prepares it before play: menus, per-level
 * progress and goals, grid movement, sprite sheets, fonts and audio. The constructor requests a
 * 1280x720 back buffer and registers the gamer services component. Initialize then fills the level
 * names and the step and time goals, places the player and mirror cells, and fills both tile
 * layers. It calls base.Initialize last, which initializes the components and runs LoadContent.
 * LoadContent loads fonts, textures, per-level map images and the audio engine, banks and music
 * cue, and every per-level array shares one index, 0 to NUMOFLEVELS - 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;
using System.IO.IsolatedStorage;

namespace shootemup
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        // Number of levels -- make sure if you add a new level, you increase this constant
        private const int NUMOFLEVELS = 18;

        /// <summary>
        /// Grid size in cells, so both tile-layer arrays take [x, y] with x in 0..25 and y in
        /// 0..14.
        /// </summary>
        const int WIDTH_OF_MAP = 26;
        const int HEIGHT_OF_MAP = 15;

        bool startTimer = false;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        int timeframe = 0;
        int timeframewait = 150;
        int menuoption = 1;

        bool soundOn = true;
        bool musicOn = true;

        Vector2 playerposition;
        Vector2 mirrorposition;

        Point playercell;
        Point mirrorcell;

        /// <summary>
        /// Saved progress per level, left at false and zero here; index i belongs to the same level
        /// as LevelNames[i] and maps[i].
        /// </summary>
        bool[] savedLevelCompleted = new bool[NUMOFLEVELS];
        int[] savedLevelSteps = new int[NUMOFLEVELS];
        int[] savedLevelTime = new int[NUMOFLEVELS];

        /// <summary>
        /// Per-level targets, filled in Initialize; any index above the assigned ones would stay
        /// zero.
        /// </summary>
        int[] goalLevelSteps = new int[NUMOFLEVELS];
        int[] goalLevelTime = new int[NUMOFLEVELS];
        
        bool cannotPurchaseBool = false;
       

        // Determines if it should fade in
        bool fadingIn = true;
        // Determines if it should fade out
        bool fadingOut = false;

        // The opacity of the screen
        byte opacity = 255;
        
        // The viewport of the monitor
        Rectangle viewportRect;

        // Determines if the logo should be shown
        bool showlogo = true;
        // The logo timer
        int logotimer = 0;

        int player = 1;
        PlayerIndex playerplayer;

        int gamestate = -1;
        int currentPosition = 0;
        int steps;

        bool bwin;
        int currentLevel;

        bool ismoving = false;
        bool ismoving1 = false;

        int movementcounter = 0;
        int movementcounter1 = 0;

        int timer;

        Texture2D Background;
        /// <summary>
        /// maps[i] holds the image loaded from Images/Levels/(i+1), so level index 0 uses file 1.
        /// </summary>
        Texture2D[] maps = new Texture2D[NUMOFLEVELS];

        Texture2D[] tutorial = new Texture2D[3];
        int tutorialCounter = 0;

        Texture2D LevelCompletedMedal;
        Texture2D LevelSelect;
        Texture2D MainMenu;
        Texture2D TitleScreen;
        Texture2D WarehouseLevel;
        Texture2D picplayer, piccell;
        Texture2D InGame;
        Texture2D EndGame;
        Texture2D levelportal1;
        Texture2D levelportal2;
        Texture2D logo;
        Texture2D mirroroverlay;

        Texture2D MedalWin, MedalSteps, MedalTime;
        Texture2D GoalTime, GoalSteps;

        Texture2D statsImage;
        Texture2D locked;
        Texture2D cannotPurchase;

        SpriteFont fontsmall;
        SpriteFont fontMenu;
        SpriteFont font;
        SpriteFont fontLarge;

        /// <summary>
        /// A 3 by 4 grid of 70x96 frames spans 210x384 pixels; currentFrame counts columns and
        /// rows, not pixels.
        /// </summary>
        Point frameSize = new Point(70, 96);
        Point currentFrame = new Point(0, 0);
        Point sheetSize = new Point(3, 4);

        Point mirrorframeSize = new Point(70, 96);
        Point mirrorcurrentFrame = new Point(0, 0);
        Point mirrorsheetSize = new Point(3, 4);

        /// <summary>
        /// Tiles are 50 pixels square, matching the 50-pixel cell step used for positions; a 15 by
        /// 33 sheet holds 495 tiles.
        /// </summary>
        Point backgroundframeSize = new Point(50, 50);
        Point backgroundcurrentFrame = new Point(0, 0);
        Point backgroundsheetSize = new Point(15, 33);

        Texture2D picmirror;
        Texture2D picbackground;
        Texture2D picforeground;

        Point foregroundframeSize = new Point(50, 50);
        Point foregroundcurrentFrame = new Point(0, 0);
        Point foregroundsheetSize = new Point(15, 33);

        KeyboardState keyState;
        KeyboardState lastkeyState;
        GamePadState currentState;

        Point endingCell, endingCellMirror;

        /// <summary>
        /// Two layers of tile values over the same grid, both filled with one fixed value per layer
        /// in Initialize.
        /// </summary>
        int[,] levelmapbackground = new int[WIDTH_OF_MAP, HEIGHT_OF_MAP];
        int[,] levelmapforeground = new int[WIDTH_OF_MAP, HEIGHT_OF_MAP];

        bool deviceselected;
        bool operationPending;
        bool areYouSure = false;

        string[] LevelNames;

        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;

        Cue musicCue;

        bool goingdown,
         goingup,
         goingleft,
         goingright;
        /// <summary>
        /// A second, separate set of direction flags, kept apart from the first set.
        /// </summary>
        bool goingdown1,
         goingup1,
         goingleft1,
         goingright1;

        public Game1()
        {
            // The device manager has to exist before Initialize, because the preferred back-buffer
            // size only applies when the graphics device is created from it.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // Registered in the constructor so that base.Initialize initializes the component and
            // the game updates it every frame.
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The leading spaces are part of each string and so are drawn with the name; a new
            // level needs an entry here, in both goal arrays and in maps, or its name stays null.
            LevelNames = new string[NUMOFLEVELS];
            LevelNames[0] = "         Training";
            LevelNames[1] = "         Bananas";
            LevelNames[2] = "          Apples";
            LevelNames[3] = "       Messy Floor";
            LevelNames[4] = "      Looking Glass";
            LevelNames[5] = "         Big Room";
            LevelNames[6] = "            Lab";
            LevelNames[7] = "       Shared Lab";
            LevelNames[8] = "        Workspace";
            LevelNames[9] = "         Big Lab";
            LevelNames[10] = "         3 Rooms";
            LevelNames[11] = "       Masterlab";
            LevelNames[12] = "      The Island";
            LevelNames[13] = "          Trees";
            LevelNames[14] = "        Mountain";
            LevelNames[15] = "      Shared Island";
            LevelNames[16] = "          Bridge";
            LevelNames[17] = "          Final";

            // Step goals and time goals are parallel by level index; for example index 11,
            // Masterlab, gets 60 steps and 30000 time.
            goalLevelSteps[0] = 10;
            goalLevelSteps[1] = 25;
            goalLevelSteps[2] = 20;
            goalLevelSteps[3] = 20;
            goalLevelSteps[4] = 30;
            goalLevelSteps[5] = 30;
            goalLevelSteps[6] = 25;
            goalLevelSteps[7] = 30;
            goalLevelSteps[8] = 35;
            goalLevelSteps[9] = 45;
            goalLevelSteps[10] = 30;
            goalLevelSteps[11] = 60;
            goalLevelSteps[12] = 35;
            goalLevelSteps[13] = 25;
            goalLevelSteps[14] = 45;
            goalLevelSteps[15] = 20;
            goalLevelSteps[16] = 45;
            goalLevelSteps[17] = 30;
            goalLevelTime[0] = 10000;
            goalLevelTime[1] = 15000;
            goalLevelTime[2] = 10000;
            goalLevelTime[3] = 20000;
            goalLevelTime[4] = 15000;
            goalLevelTime[5] = 20000;
            goalLevelTime[6] = 15000;
            goalLevelTime[7] = 15000;
            goalLevelTime[8] = 20000;
            goalLevelTime[9] = 25000;
            goalLevelTime[10] = 20000;
            goalLevelTime[11] = 30000;
            goalLevelTime[12] = 20000;
            goalLevelTime[13] = 20000;
            goalLevelTime[14] = 20000;
            goalLevelTime[15] = 10000;
            goalLevelTime[16] = 20000;
            goalLevelTime[17] = 20000;

            // Starting cells sit side by side on row 1, with the mirror one column right of the
            // player.
            playercell.X = 10;
            playercell.Y = 1;
            mirrorcell.X = 11;
            mirrorcell.Y = 1;

            // Pixel position is cell times 50 plus a 50-pixel offset: cell (10,1) gives (550,100),
            // and the mirror's (11,1) gives (600,100).
            playerposition.X = (playercell.X * 50) + 50;
            playerposition.Y = (playercell.Y * 50) + 50;
            mirrorposition.X = (mirrorcell.X * 50) + 50;
            mirrorposition.Y = (mirrorcell.Y * 50) + 50;

            int x = 0;
            int y = 0;

            // Walks x across each row and wraps to the next row once x reaches 26. Every cell of
            // both layers gets written before the loop ends with x at 26 and y at 15.
            do
            {
                if (x < WIDTH_OF_MAP)
                {
                    // Once y has reached 15, x keeps counting up to 26 without writing, which is
                    // what lets the loop condition finally fail.
                    if (y < HEIGHT_OF_MAP)
                    {
                        levelmapbackground[x, y] = 14;
                        levelmapforeground[x, y] = 29;
                    }
                    x++;
                }
                else if (y < HEIGHT_OF_MAP)
                {
                    // Wrapping resets x and rewrites cell [0, y] of the row just finished with the
                    // same values before moving y on, so the next pass starts at [0, y+1].
                    x = 0;
                    levelmapbackground[x, y] = 14;
                    levelmapforeground[x, y] = 29;
                    y++;
                }

            } while (x < WIDTH_OF_MAP || y < HEIGHT_OF_MAP);

            // Starts both characters on sprite-sheet row 2, which begins 192 pixels down (2 times
            // 96).
            currentFrame.Y = 2;
            mirrorcurrentFrame.Y = 2;

            // Must stay last: it initializes components and then calls LoadContent, which relies
            // on the fields set above.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The content manager caches assets by name, so loading the same asset twice returns
            // the same texture instance.
            piccell = Content.Load<Texture2D>("levelmap/grass");
            levelportal1 = Content.Load<Texture2D>("levelmap/portal");
            levelportal2 = Content.Load<Texture2D>("levelmap/portal");

            fontsmall = Content.Load<SpriteFont>(@"Font\fontsmall");
            fontLarge = Content.Load<SpriteFont>(@"Font\fontlarge");
            fontMenu = Content.Load<SpriteFont>(@"Font\fontMenu");
            font = Content.Load<SpriteFont>(@"Font\font");

            // Both tile layers draw from the same tileset texture, so tile values in either layer
            // index one sheet.
            picbackground = Content.Load<Texture2D>("levelmap/tileset");
            picforeground = Content.Load<Texture2D>("levelmap/tileset");

            logo = Content.Load<Texture2D>("Images/Logo");
            InGame = Content.Load<Texture2D>("Images/InGame");
            EndGame = Content.Load<Texture2D>("Images/EndGame");

            picplayer = Content.Load<Texture2D>("Images/player");
            picmirror = Content.Load<Texture2D>("Images/mirror");
            mirroroverlay = Content.Load<Texture2D>("levelmap/mirroroverlay");

            Background = this.Content.Load<Texture2D>("Images/Background");
            LevelCompletedMedal = this.Content.Load<Texture2D>("Images/LevelCompletedMedal");
            LevelSelect = this.Content.Load<Texture2D>("Images/Levels/LevelSelect");

            GoalSteps = this.Content.Load<Texture2D>("Images/LevelSelect/GoalSteps");
            GoalTime = this.Content.Load<Texture2D>("Images/LevelSelect/GoalTime");

            MedalSteps = this.Content.Load<Texture2D>("Images/LevelSelect/MedalSteps");
            MedalTime = this.Content.Load<Texture2D>("Images/LevelSelect/MedalTime");
            MedalWin = this.Content.Load<Texture2D>("Images/LevelSelect/MedalWin");

            tutorial[0] = this.Content.Load<Texture2D>("Images/Tutorial/1");
            tutorial[1] = this.Content.Load<Texture2D>("Images/Tutorial/2");
            tutorial[2] = this.Content.Load<Texture2D>("Images/Tutorial/3");

            statsImage = Content.Load<Texture2D>("Images/stats");
            MainMenu = this.Content.Load<Texture2D>("Images/MainMenu");
            TitleScreen = this.Content.Load<Texture2D>("Images/TitleScreen");
            WarehouseLevel = this.Content.Load<Texture2D>("Images/WarehouseLevel");
            locked = Content.Load<Texture2D>("Images/locked");
            cannotPurchase = Content.Load<Texture2D>("Images/cannotPurchase");

            // Level index i maps to file i+1; adding a level needs a new line here, because
            // NUMOFLEVELS only sizes the array.
            maps[0] = Content.Load<Texture2D>("Images/Levels/1");
            maps[1] = Content.Load<Texture2D>("Images/Levels/2");
            maps[2] = Content.Load<Texture2D>("Images/Levels/3");
            maps[3] = Content.Load<Texture2D>("Images/Levels/4");
            maps[4] = Content.Load<Texture2D>("Images/Levels/5");
            maps[5] = Content.Load<Texture2D>("Images/Levels/6");
            maps[6] = Content.Load<Texture2D>("Images/Levels/7");
            maps[7] = Content.Load<Texture2D>("Images/Levels/8");
            maps[8] = Content.Load<Texture2D>("Images/Levels/9");
            maps[9] = Content.Load<Texture2D>("Images/Levels/10");
            maps[10] = Content.Load<Texture2D>("Images/Levels/11");
            maps[11] = Content.Load<Texture2D>("Images/Levels/12");
            maps[12] = Content.Load<Texture2D>("Images/Levels/13");
            maps[13] = Content.Load<Texture2D>("Images/Levels/14");
            maps[14] = Content.Load<Texture2D>("Images/Levels/15");
            maps[15] = Content.Load<Texture2D>("Images/Levels/16");
            maps[16] = Content.Load<Texture2D>("Images/Levels/17");
            maps[17] = Content.Load<Texture2D>("Images/Levels/18");

            // These XACT objects are built from file paths relative to the working directory
            // rather than through the content manager, so the Content folder is named explicitly.
            // The engine comes first because both banks take it as an argument.
            audioEngine = new AudioEngine("Content\\Audio\\GameAudio.xgs");
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, "Content\\Audio\\Sound Bank.xsb");


            // GetCue returns a cue that is not yet playing; playback has to be started on musicCue
            // elsewhere.
            musicCue = soundBank.GetCue("music");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

    }
}
