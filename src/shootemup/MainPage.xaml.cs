/*
 * Runs the whole game on one clipped canvas as a single looping animation: a start menu, then the
 * levels with an upgrade menu between them, then a game-over or victory screen, and then around
 * again. Static fields let other classes reach the page, the game animation, the group of
 * animations that live for one level or menu, and a shared random source. _CheckAllCollisions
 * turns overlaps between lasers, enemies, enemy shots, items and the ship into damage, score and
 * pickups. Explosion sounds are handed out in turn from three media elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.AnimationBuilders;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.Animations;
using Pfz.AnimationManagement.Animations.Groups;
using Pfz.AnimationManagement.Facilities;
using ShootEmUp.Items;
using ShootEmUp.Levels;

namespace ShootEmUp
{
    public partial class MainPage
    {
        /// <summary>
        /// Set in the constructor before the game animation is built, because _ShowStartMenu and
        /// the PlayerCharacter static constructor both read its canvas.
        /// </summary>
        public static MainPage _instance;
        internal static IAnimation _gameAnimation;
        /// <summary>
        /// Holds animations added through AddAnimation, such as lasers. Ended ones are dropped, and
        /// the group keeps running while empty. It is cleared before Level1, before each upgrade
        /// menu and before each later level, so nothing from one segment runs on into the next.
        /// </summary>
        internal ParallelAnimationGroup _segmentedAnimations =
            new ParallelAnimationGroup
            {
                MustRemoveEndedAnimations = true,
                StaysRunningWhenEmtpy = true,
                ClearsOnReset = true
            };

        /// <summary>
        /// Next slot for _GetExplosion; it cycles 0, 1, 2, 0, and so on.
        /// </summary>
        private static int _explosionIndex;
        private static MediaElement[] _explosions;
        internal static readonly Random _random = new Random();

        public MainPage()
        {
            // Must come first: building the game animation below already reads _instance.canvas.
            _instance = this;
            InitializeComponent();

            _explosions = new MediaElement[] { mediaElementExplosion1, mediaElementExplosion2, mediaElementExplosion3 };

            // Built once and registered for the page's lifetime; the GameOver reset button resets
            // this same animation.
            _gameAnimation = _CreateGameAnimation();
            AnimationManager.Add(_gameAnimation);

            // Sprites placed partly off the canvas are cut at its edges.
            canvas.Clip = new RectangleGeometry { Rect = new Rect(0, 0, canvas.Width, canvas.Height) };
        }

        /// <summary>
        /// Its first step wipes the previous game and shows ChooseShip. Stars and random explosions
        /// then play until Start sets PlayerCharacter._instance, which is the premature end
        /// condition.
        /// </summary>
        internal static IAnimation _ShowStartMenu()
        {
            var canvas = _instance.canvas;
            var canvasChildren = canvas.Children;

            return
                AnimationBuilder.
                BeginSequence(false).
                    Add(() =>
                    {
                        // Clearing the instance first keeps the end condition below from firing at
                        // once with the ship of the previous game.
                        PlayerCharacter._ClearInstance();
                        canvasChildren.Clear();
                        _instance.mediaElementMusic.Stop();
                        _instance.mediaElementMenu.Play();
                        canvas.Cursor = null;

                        var chooseShip = new ChooseShip();
                        chooseShip.Width = 300;
                        chooseShip.Height = 150;
                        // 570 keeps the menu above the explosion sprites, which use 100.
                        Canvas.SetZIndex(chooseShip, 570);
                        chooseShip.HorizontalAlignment = HorizontalAlignment.Center;
                        chooseShip.VerticalAlignment = VerticalAlignment.Center;
                        Extensions.SetCenterX(chooseShip, canvas.Width / 2);
                        Extensions.SetCenterY(chooseShip, canvas.Height / 2);
                        canvasChildren.Add(chooseShip);

                        // The status display stays hidden while the menu shows.
                        _instance.statusControl.Opacity = 0;
                    }, null, null).
                    BeginPrematureEndCondition(() => PlayerCharacter._instance != null, false).
                        BeginParallel(false, false).
                            Add(BaseLevel.CreateStars(30)).
                            Add(_CreateRandomExplosions()).
                        EndParallel().
                    EndPrematureEndCondition().
                EndSequence();
        }

        /// <summary>
        /// Called by ChooseShip with 0 or 1, an index into PlayerCharacter._allTraits. Setting
        /// _instance ends the start menu's end condition, and the DataContext lets page bindings
        /// follow the ship's Health and Score through PropertyChanged.
        /// </summary>
        public static void Start(int shipIndex)
        {
            _instance.canvas.Cursor = Cursors.None;
            PlayerCharacter._instance = new PlayerCharacter(shipIndex);
            _instance.DataContext = PlayerCharacter._instance;
            _instance.mediaElementMenu.Stop();
            _instance.mediaElementMusic.Play();
        }

        /// <summary>
        /// Two independent streams, each with its own pair of sprites, so two explosions can show
        /// at once.
        /// </summary>
        private static IAnimation _CreateRandomExplosions()
        {
            return
                AnimationBuilder.
                BeginParallel(false, false).
                    Add(_CreateRandomExplosionsUnique()).
                    Add(_CreateRandomExplosionsUnique()).
                EndParallel();
        }

        /// <summary>
        /// Endless iterator that yields one explosion at a time and reuses the same two sprites.
        /// The size comes from Next(193) + 64, so it lies from 64 to 256, and the duration is size
        /// × 3 / 256 seconds. A size of 64 plays in 0.75 s and 256 plays in 3 s. Sizes up to 128
        /// use the small sprite and larger ones use the big sprite, and the other sprite is hidden
        /// so that only one shows per stream.
        /// </summary>
        private static IEnumerable<IAnimation> _CreateRandomExplosionsUnique()
        {
            var canvas = _instance.canvas;
            var canvasChildren = canvas.Children;
            int width = (int)canvas.Width;
            int height = (int)canvas.Height;

            // The sprites join the canvas when enumeration starts, and clearing the canvas removes
            // them.
            var bigExplosion = _SpriteSheetImages.CreateUnsizedExplosionBig();
            Canvas.SetZIndex(bigExplosion, 100);
            bigExplosion.Visibility = Visibility.Collapsed;
            canvasChildren.Add(bigExplosion);

            var smallExplosion = _SpriteSheetImages.CreateUnsizedExplosionSmall();
            Canvas.SetZIndex(smallExplosion, 100);
            smallExplosion.Visibility = Visibility.Collapsed;
            canvasChildren.Add(smallExplosion);

            while (true)
            {
                int x = _random.Next(width);
                int y = _random.Next(height);
                int size = _random.Next(193) + 64;
                double duration = size * 3.0 / 256;

                SpriteSheetImage explosion;
                if (size <= 128)
                {
                    explosion = smallExplosion;
                    bigExplosion.Visibility = Visibility.Collapsed;
                }
                else
                {
                    explosion = bigExplosion;
                    smallExplosion.Visibility = Visibility.Collapsed;
                }

                explosion.Visibility = Visibility.Visible;
                explosion.Width = size;
                explosion.Height = size;
                Extensions.SetCenterX(explosion, x);
                Extensions.SetCenterY(explosion, y);

                // Plays every frame from 0 up to FrameCount across the duration.
                yield return AnimationBuilder.Range<int>(0, explosion.FrameCount, duration, value => explosion.FrameIndex = value);
            }
        }

        /// <summary>
        /// Fades to black over 1 s and then plays Level1. After each level it fades again and looks
        /// up the class "ShootEmUp.Levels.Level" + n, so Level2 comes after Level1. The numbers
        /// must be contiguous, because the first missing class ends the sequence. Each class must
        /// derive from BaseLevel and have a parameterless constructor.
        /// </summary>
        private static IEnumerable<IAnimation> _PlayLevels()
        {
            var canvas = _instance.canvas;
            var canvasChildren = canvas.Children;

            var blackCover = new Rectangle();
            blackCover.Fill = new SolidColorBrush(Colors.Black);
            blackCover.Width = canvas.Width;
            blackCover.Height = canvas.Height;
            // 57000 puts the cover above everything else on the canvas.
            Canvas.SetZIndex(blackCover, 57000);
            canvasChildren.Add(blackCover);
            yield return AnimationBuilder.Range(0.0, 1.0, 1.0, value => blackCover.Opacity = value);

            var assembly = Assembly.GetExecutingAssembly();
            int levelNumber = 1;
            _instance._segmentedAnimations.Clear();
            // Removes the menu, stars, explosion sprites and the cover itself before the level
            // starts.
            canvasChildren.Clear();
            yield return new Level1().CreateAnimation();

            while (true)
            {
                levelNumber++;
                // Added again because the canvas was cleared when the last level began. The fade
                // restarts from 0.
                canvasChildren.Add(blackCover);
                yield return AnimationBuilder.Range(0.0, 1.0, 1.0, value => blackCover.Opacity = value);

                var levelType = assembly.GetType("ShootEmUp.Levels.Level" + levelNumber);
                if (levelType == null)
                    yield break;

                _instance.mediaElementMusic.Stop();
                _instance.mediaElementMenu.Play();
                _instance._segmentedAnimations.Clear();
                // Leftover health becomes points; ending a level with 40 health adds 40.
                PlayerCharacter._instance.Score += PlayerCharacter._instance.Health;
                canvas.Cursor = null;
                canvasChildren.Clear();

                var menu = new UpgradeMenu();
                menu.Width = canvas.Width;
                menu.Height = canvas.Height;
                canvasChildren.Add(menu);

                // The upgrade menu shows over random explosions until it reports IsCompleted.
                yield return
                    AnimationBuilder.
                    BeginPrematureEndCondition(() => menu.IsCompleted, false).
                        Add(_CreateRandomExplosions()).
                    EndPrematureEndCondition();

                _instance.mediaElementMenu.Stop();
                _instance.mediaElementMusic.Play();
                _instance._segmentedAnimations.Clear();
                canvas.Cursor = Cursors.None;
                canvasChildren.Clear();

                var level = (BaseLevel)Activator.CreateInstance(levelType);
                yield return level.CreateAnimation();
            }
        }

        /// <summary>
        /// The premature end condition stops the levels as soon as health reaches 0. Afterwards
        /// exactly one run condition holds: at 0 or below the game-over screen plays, above 0 the
        /// victory screen plays. The loop then starts the sequence over from the start menu.
        /// </summary>
        private IAnimation _CreateGameAnimation()
        {
            LoopAnimation result =
                AnimationBuilder.
                BeginLoop(-1).
                    BeginSequence(false).
                        Add(_ShowStartMenu()).
                        BeginPrematureEndCondition(() => PlayerCharacter._instance.Health <= 0, false).
                            Add(_PlayLevels()).
                        EndPrematureEndCondition().
                        BeginRunCondition(() => PlayerCharacter._instance.Health <= 0).
                            Add(_GameOver()).
                        EndRunCondition().
                        BeginRunCondition(() => PlayerCharacter._instance.Health > 0).
                            Add(_YouConqueredTheUniverse()).
                        EndRunCondition().
                    EndSequence().
                EndLoop();

            return result;
        }

        private IAnimation _GameOver()
        {
            // Created once, when the game animation is built, and reused by every game.
            var gameOver = new GameOver();

            return
                AnimationBuilder.BeginSequence(false).PlaySound(() => _GetExplosion(), 0.8, 1.0).
                Add(() =>
                {
                    var children = canvas.Children;
                    children.Remove(PlayerCharacter._instance);
                    canvas.Cursor = null;
                    gameOver.Opacity = 0;
                    gameOver.Width = canvas.Width;
                    gameOver.Height = canvas.Height;
                    children.Add(gameOver);
                }, null, null).
                Range(0.0, 1.0, 1.0, value => gameOver.Opacity = value).
                Wait(60.0).
                EndSequence();
        }

        /// <summary>
        /// Round-robin over the three elements: calls return slots 0, 1, 2, then 0 again.
        /// </summary>
        internal static MediaElement _GetExplosion()
        {
            var result = _explosions[_explosionIndex];

            _explosionIndex++;
            if (_explosionIndex >= _explosions.Length)
                _explosionIndex = 0;

            return result;
        }

        /// <summary>
        /// The message control is created once at build time. On each victory it replaces the whole
        /// canvas and fades in over 3 s while random explosions play.
        /// </summary>
        private static IAnimation _YouConqueredTheUniverse()
        {
            var canvas = _instance.canvas;
            var canvasChildren = canvas.Children;

            var message = new YouConqueredTheUniverse();
            message.Width = canvas.Width;
            message.Height = canvas.Height;

            ParallelAnimationGroup result =
                AnimationBuilder.
                BeginParallel(false, false).
                    Add(() =>
                    {
                        canvasChildren.Clear();
                        canvasChildren.Add(message);
                        canvas.Cursor = null;
                    }, null, null).
                    Range(0.0, 1.0, 3.0, value => message.Opacity = value).
                    Add(_CreateRandomExplosions()).
                EndParallel();

            return result;
        }

        /// <summary>
        /// Rewinds and replays so the music loops; the menu handler below does the same.
        /// </summary>
        private void mediaElementMusic_MediaEnded(object sender, RoutedEventArgs e)
        {
            mediaElementMusic.Stop();
            mediaElementMusic.Position = TimeSpan.Zero;
            mediaElementMusic.Play();
        }

        private void mediaElementMenu_MediaEnded(object sender, RoutedEventArgs e)
        {
            mediaElementMenu.Stop();
            mediaElementMenu.Position = TimeSpan.Zero;
            mediaElementMenu.Play();
        }

        /// <summary>
        /// For animations that should last only until the next segment starts, since
        /// _segmentedAnimations is cleared between segments.
        /// </summary>
        public static void AddAnimation(IAnimation animation)
        {
            _instance._segmentedAnimations.Add(animation);
        }

        public static void AddAnimation(IEnumerable<IAnimation> animation)
        {
            _instance._segmentedAnimations.Add(animation);
        }

        /// <summary>
        /// Clears IsReceivingDamage first, so the ship stays dimmed only during checks in which it
        /// touched an enemy.
        /// </summary>
        internal static void _CheckAllCollisions()
        {
            var children = _instance.canvas.Children;
            PlayerCharacter._instance.IsReceivingDamage = false;

            foreach (var enemy in children.OfType<Enemy>())
            {
                foreach (var laser in children.OfType<Laser>())
                {
                    // The laser's rectangle is made relative to the enemy's top-left corner so it
                    // can be tested against the enemy's own bitmap pixels. Enemies already at 0
                    // health or less are skipped.
                    var laserRect = new Rect(Canvas.GetLeft(laser) - Canvas.GetLeft(enemy), Canvas.GetTop(laser) - Canvas.GetTop(enemy), laser.Width, laser.Height);
                    int previousHealth = enemy.Health;
                    if (previousHealth > 0 && Extensions.CollidesWith(laserRect, (WriteableBitmap)enemy.image.Source))
                    {
                        // The hit effect shows only the first time this laser touches this enemy,
                        // when _hitBy.Add reports a new entry. Its intensity comes from the
                        // laser's health, cast to a byte.
                        if (enemy._hitBy.Add(laser))
                        {
                            byte intensity = (byte)laser.Health;
                            var hit = new Hit();
                            hit.Intensity = intensity;
                            Extensions.SetCenterX(hit, Extensions.GetCenterX(laser));
                            Extensions.SetCenterY(hit, Extensions.GetCenterY(laser));
                            AnimationManager.Add(hit.CreateAnimation());
                        }

                        // Damage is 5 or 8 by ship and is doubled for green lasers, so a green
                        // laser from the big ship does 16. The laser loses 10 health on each check
                        // in which it overlaps.
                        int damage = PlayerCharacter._instance._traits._shootDamage;
                        if (laser._isGreen)
                            damage *= 2;

                        enemy.Health -= damage;
                        laser.Health -= 10;
                        // Score gains the whole damage, even beyond the enemy's remaining health:
                        // an enemy at 3 health hit for 8 ends at -5 and adds 8.
                        PlayerCharacter._instance.Score += previousHealth - enemy.Health;

                        if (enemy.Health <= 0)
                        {
                            enemy._killedByShoot = true;
                            laser._killCount++;

                            // Kill bonus is (MaxHealth / 40)² × 100, split among the lasers that
                            // hit the enemy, at least 1, and then multiplied by this laser's kill
                            // count. For MaxHealth 80, two lasers give 400 / 2 = 200, which
                            // becomes 400 on that laser's second kill.
                            double bonus = enemy.MaxHealth / 40.0;
                            bonus *= bonus;
                            bonus *= 100;
                            int points = (int)bonus / enemy._hitBy.Count;
                            if (points < 1)
                                points = 1;

                            points *= laser._killCount;
                            PlayerCharacter._instance.Score += points;

                            var positionedScore = new PositionedScore();
                            var scoreAnimation = positionedScore.CreateAnimation(Extensions.GetCenterX(enemy), Extensions.GetCenterY(enemy), points);
                            AnimationManager.Add(scoreAnimation);
                        }
                    }
                }

                // Body contact costs the ship and the enemy 1 health each on every check in which
                // they overlap.
                if (PlayerCharacter._instance.Health > 0 && Extensions.CollidesWith(enemy, (WriteableBitmap)enemy.image.Source, PlayerCharacter._instance, (WriteableBitmap)PlayerCharacter._instance.image.Source))
                {
                    PlayerCharacter._instance.Health -= 1;
                    enemy.Health -= 1;
                    PlayerCharacter._instance.IsReceivingDamage = true;
                }
            }

            // Any element on the canvas that is an IItem and touches the ship is taken.
            foreach (var element in _instance.canvas.Children.OfType<FrameworkElement>())
            {
                var item = element as IItem;
                if (item != null && Extensions.CollidesWith(PlayerCharacter._instance, element))
                    item.Take();
            }

            foreach (var enemyShoot in _instance.canvas.Children.OfType<EnemyShoot>())
            {
                // Shots count only once released. Each overlapping check costs 1 health, but the
                // hit effect shows only the first time a shot hits.
                if (enemyShoot._released)
                {
                    var shootRect = new Rect(Canvas.GetLeft(enemyShoot) - Canvas.GetLeft(PlayerCharacter._instance), Canvas.GetTop(enemyShoot) - Canvas.GetTop(PlayerCharacter._instance), enemyShoot.Width, enemyShoot.Height);
                    if (PlayerCharacter._instance.Health > 0 && Extensions.CollidesWith(shootRect, (WriteableBitmap)PlayerCharacter._instance.image.Source))
                    {
                        PlayerCharacter._instance.Health -= 1;

                        if (!enemyShoot._hitPlayerCharacter)
                        {
                            enemyShoot._hitPlayerCharacter = true;
                            var hit = new Hit();
                            hit.Intensity = 255;
                            Extensions.SetCenterX(hit, Extensions.GetCenterX(enemyShoot));
                            Extensions.SetCenterY(hit, Extensions.GetCenterY(enemyShoot));
                            AnimationManager.Add(hit.CreateAnimation());
                        }
                    }
                }
            }
        }
    }
}
