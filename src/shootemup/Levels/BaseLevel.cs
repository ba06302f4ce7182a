/*
 * Builds the complete animation for one level of the game, with subclasses supplying the enemy
 * mix, the boss and the boss's animation. CreateAnimation combines these with a starfield, a
 * fade-in from black, the player's entry, collision checks and pause handling, all in one tree.
 * The tree resets shared static state when it starts to run, not when it is built. The level stops
 * once the static _levelEnded flag turns true; the boss sequence sets it after the boss animation
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.Animations.Groups;
using Pfz.AnimationManagement.Animations.Simple;
using Pfz.AnimationManagement.AnimationBuilders;

namespace ShootEmUp.Levels
{
    public abstract class BaseLevel
    {
        /// <summary>
        /// Read by the premature-end condition that stops the whole level. It is reset to false
        /// when a level starts, so a true value left over from an earlier level does not end the
        /// new one at once.
        /// </summary>
        internal static bool _levelEnded = false;

        /// <summary>
        /// Filled by the subclass during construction and read later, when the level-running
        /// animation is built.
        /// </summary>
        private readonly RandomChooser<Action> _enemyRandomizer = new RandomChooser<Action>();

        protected BaseLevel()
        {
            // This abstract call runs before any subclass constructor body, so an override must
            // not depend on fields that the subclass constructor assigns.
            InitializeEnemyRandomizer(_enemyRandomizer);
        }

        protected abstract void InitializeEnemyRandomizer(RandomChooser<Action> randomizer);

        protected abstract Enemy CreateBoss();

        protected abstract IAnimation CreateBossAnimation(Enemy boss);

        /// <summary>
        /// By default the background is 80 random stars; subclasses may override this.
        /// </summary>
        protected virtual IAnimation CreateBackgroundAnimation()
        {
            return CreateStars(80);
        }

        private IAnimation _CreateLevelRunningAnimation()
        {
            return Enemy.CreateRandomEnemies(_enemyRandomizer);
        }

        /// <summary>
        /// Gives each star a random position inside the canvas bounds and an intensity from 0 to
        /// 20, and runs all their animations in parallel; a count of 0 gives an empty group.
        /// </summary>
        protected internal static IAnimation CreateStars(int count)
        {
            var random = MainPage._random;
            var canvas = MainPage._instance.canvas;

            var parall = new ParallelAnimationGroup();
            for (int i = 0; i < count; i++)
            {
                // Next(n) returns 0 to n-1, so a width of 800 places x between 0 and 799.
                int x = random.Next((int)canvas.Width);
                int y = random.Next((int)canvas.Height);
                int intensity = random.Next(21);
                var star = new Star();
                star.Intensity = intensity;
                Canvas.SetLeft(star, x);
                Canvas.SetTop(star, y);

                var animations = star.CreateAnimation();
                parall.Add(animations);
            }
            return parall;
        }

        public IAnimation CreateAnimation()
        {
            // The boss is created when the tree is built, before the animation runs.
            var boss = CreateBoss();

            var canvas = MainPage._instance.canvas;
            var canvasChildren = canvas.Children;
            var blackRectangle =
                new Rectangle
                {
                    Fill = new SolidColorBrush(Colors.Black),
                    Width = canvas.Width,
                    Height = canvas.Height,
                };
            // The high Z-index keeps the black overlay above the other canvas children while it
            // fades.
            Canvas.SetZIndex(blackRectangle, 57000);
            
            // One menu instance is reused for every pause.
            var pauseMenu = new PauseMenu();

            // The reset action and the gated body run in parallel. While IsPaused is true, the
            // game part stops advancing, and so do its 1/60 time segments with their collision
            // checks. A loop that never ends shows and hides the pause menu. The black overlay
            // fades out over 1.5, then the status control fades in over 1. After 1.5 the player
            // rises from the bottom edge at speed 100 until it is fully on screen. The boss
            // animation starts after a wait of 60 * 3.
            return AnimationBuilder.BeginSequence(false)
                .BeginParallel(false, false)
                    .Add(() =>
                        {
                            // These values are cleared inside an action, so they are reset each
                            // time the animation starts rather than when it is built.
                            Enemy._bossDefeated = false;
                            _levelEnded = false;
                            //Seta as velocidades do player para o inicio do level
                            PlayerCharacter._characterSpeed = PlayerCharacter._levelStartCharacterSpeed;
                            // Shot speed and laser colour return to the values saved for the start
                            // of the level.
                            PlayerCharacter._shootSpeed = PlayerCharacter._levelStartShootSpeed;
                            Laser._areShootsGreen = PlayerCharacter._levelStartAreShootsGreen;
                        })
                    .BeginPrematureEndCondition(() => _levelEnded, false)
                        .BeginParallel(false, false)
                            .BeginPauseCondition(() => PlayerCharacter._instance.IsPaused)
                                .BeginParallel(false, false)
                                    .BeginSegmentedTime(1d / 60, MainPage._CheckAllCollisions)
                                        .BeginParallel(false, false)
                                            .Add(CreateBackgroundAnimation())
                                            .BeginSequence(false)
                                                .Add(() => canvasChildren.Add(blackRectangle))
                                                .Range(1.0, 0.0, 1.5, value => blackRectangle.Opacity = value)
                                                .Add(() => canvasChildren.Remove(blackRectangle))
                                                .Range(0.0, 1.0, 1, value => MainPage._instance.statusControl.Opacity = value)
                                            .EndSequence()
                                            .Add(_CreateLevelRunningAnimation())
                                            .BeginSequence(false)
                                                .Wait(1.5)
                                                .Add(() => canvasChildren.Add(PlayerCharacter._instance))
                                                .RangeBySpeed(
                                                    canvas.Height,
                                                    canvas.Height - PlayerCharacter._instance.Height,
                                                    100,
                                                    value => Canvas.SetTop(PlayerCharacter._instance, value)
                                            )
                                            .Add(PlayerCharacter._instance.CreateAnimation())
                                            .EndSequence()
                                            .BeginSequence(false)
                                                .Wait(60 * 3)
                                                .Add(CreateBossAnimation(boss))
                                                .Add(() => _levelEnded = true)
                                                .EndSequence()
                                            .Add(MainPage._instance._segmentedAnimations)
                                        .EndParallel()
                                    .EndSegmentedTime()
                                .EndParallel()
                            .EndPauseCondition()
                                .BeginLoop(-1)
                                    .BeginSequence(false)
                                        .WaitCondition(() => PlayerCharacter._instance.IsPaused)
                                            .Add(() => canvasChildren.Add(pauseMenu))
                                            .WaitCondition(() => !PlayerCharacter._instance.IsPaused)
                                            .Add(() => canvasChildren.Remove(pauseMenu))
                                        .EndSequence()
                                    .EndLoop()
                                .EndParallel()
                            .EndPrematureEndCondition()
                        .EndParallel()
                    .EndSequence();
        }
    }
}
