/*
 * Defines the enemy sprite and the static routines that spawn enemies, move them and clean them
 * up. A spawner loop waits 0.5 to 4.5 seconds, then runs a randomly chosen factory action, and
 * stops once the boss is defeated. Each factory builds an Enemy and registers an animation with
 * MainPage. That animation adds the enemy to the canvas and moves it until its health drops to
 * zero, then runs the ExplodeIfDead step and removes it. Shooter enemies keep charging shots that
 * follow them and are then released by _DirectionedShoot toward where the player stands. Enemies
 * in a sequence award an item only when all of them are shot down in order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.Animations;
using System.Windows.Media.Imaging;

namespace ShootEmUp
{
    public partial class Enemy : UserControl
    {
        /// <summary>
        /// Loaded once when the type initializes and shared by every enemy built from them.
        /// </summary>
        internal static readonly WriteableBitmap _basicEnemyImage = Extensions.LoadWriteableBitmap("Ship2");
        internal static readonly WriteableBitmap _basicEnemySequenceImage = Extensions.LoadWriteableBitmap("Ship3");
        internal static readonly WriteableBitmap _shooterEnemyImage = Extensions.LoadWriteableBitmap("Ship10");
        internal static readonly WriteableBitmap _boss1Image = Extensions.LoadWriteableBitmap("Ship5");
        internal static readonly BitmapSource _explosion = Extensions.LoadBitmapSource("Explosion");
        internal static readonly BitmapSource _explosion2 = Extensions.LoadBitmapSource("Explosion2");
        internal readonly HashSet<Laser> _hitBy = new HashSet<Laser>();
        /// <summary>
        /// Static, so it is shared across all enemies; the boss animation sets it as its final
        /// step, which makes the spawner loop exit.
        /// </summary>
        internal static bool _bossDefeated;
        private readonly WriteableBitmap _image;
        /// <summary>
        /// Read by the sequence bonus check, so that only kills by shots count toward it.
        /// </summary>
        internal bool _killedByShoot;

        public Enemy(WriteableBitmap image, Int32 maxHealth)
        {
            InitializeComponent();
            this.MaxHealth = maxHealth;
            this.Health = this.MaxHealth;
            this._image = image;
            // The control takes the bitmap's pixel size, so the centering helpers and the bounds
            // math below depend on the chosen image.
            this.Width = image.PixelWidth;
            this.Height = image.PixelHeight;
            this.image.Source = image;
        }

        public int MaxHealth
        {
            get;
            private set;
        }

        public int Health { get; set; }

        public static IAnimation CreateRandomEnemies(RandomChooser<Action> randomChooser)
        {
            return new ImperativeAnimation(_CreateRandomEnemies(randomChooser));
        }

        static IEnumerable<IAnimation> _CreateRandomEnemies(RandomChooser<Action> randomChooser)
        {
            var frame = FrameBasedAnimationHelper.CreateByFps();
            while (true)
            {
                // Next(4000) yields 0 to 3999 ms, and the wait adds half a second; for example,
                // 2500 gives 3.0 seconds.
                var timeToWait = MainPage._random.Next(4000);
                yield return frame.Wait((timeToWait / 1000.0) + 0.5);

                // Checked after the wait, so once the boss falls no further spawn happens.
                if (_bossDefeated)
                    break;

                var action = randomChooser.RandomChoose();
                action();
            }
        }

        internal static void _CreateBasicEnemy()
        {
            // Subtracting 64 keeps a 64-wide sprite inside the canvas; for an 800-wide canvas,
            // left falls in 0 to 735.
            var width = (int)(MainPage._instance.canvas.Width - 64);
            var enemy = new Enemy(_basicEnemyImage, 50);
            Canvas.SetLeft(enemy, MainPage._random.Next(width));
            MainPage.AddAnimation(enemy.CreateGoDownAnimation(1));
        }

        internal static void _CreateShooterEnemy()
        {
            var enemy = new Enemy(_shooterEnemyImage, 157);
            var width = (int)(MainPage._instance.canvas.Width - 64);
            Canvas.SetLeft(enemy, MainPage._random.Next(width));
            MainPage.AddAnimation(enemy.CreateGoDownAnimation(0.5));

            var canvasChildren = MainPage._instance.canvas.Children;
            EnemyShoot shoot = null;
            // The loop runs until the enemy dies or leaves the canvas (Parent becomes null). Each
            // pass creates a shot and fades it in over 4 seconds while pinning it to the enemy's
            // center. It then releases the shot toward the player. The trailing run condition
            // removes a shot that was still charging when the loop ended.
            var anim = AnimationBuilder.BeginSequence()
                .BeginPrematureEndCondition(() => enemy.Health <= 0 || enemy.Parent == null)
                    .BeginLoop()
                        .BeginSequence()
                        .Add
                        (
                            () => shoot = new EnemyShoot()
                        )
                        .Add(() => canvasChildren.Add(shoot))
                        .BeginParallel()
                        .Range
                        (
                            0.0,
                            1.0,
                            4,
                            value => shoot.Opacity = value
                        )
                        .BeginTimeLimit(4)
                        .Add
                        (
                            time =>
                            {
                                shoot.SetCenterX(enemy.GetCenterX());
                                shoot.SetCenterY(enemy.GetCenterY());
                                // Returning true keeps this per-frame step alive, and the
                                // enclosing 4-second time limit is what ends it.
                                return true;
                            }
                        )
                        .EndTimeLimit()
                        .EndParallel()
                            .Add(_ImperativeDirectionedShoot(() => shoot, () => PlayerCharacter._instance))
                        .EndSequence()
                    .EndLoop()
                .EndPrematureEndCondition()
                .BeginRunCondition(() => shoot != null && !shoot._released)
                    .Add(() => canvasChildren.Remove(shoot))
                .EndRunCondition()
            .EndSequence()
            ;

            MainPage.AddAnimation(anim);
        }

        /// <summary>
        /// Takes delegates because shoot is still null when the builder is assembled; the shot and
        /// the player's position are read only when this step runs.
        /// </summary>
        static IEnumerable<IAnimation> _ImperativeDirectionedShoot(Func<EnemyShoot> shoot, Func<FrameworkElement> direction)
        {
            MainPage.AddAnimation(new _DirectionedShoot(shoot(), direction()));
            yield break;
        }

        internal static void _CreateEnemySequence()
        {
            var canvas = MainPage._instance.canvas;
            // Random start and end columns, so each enemy in the sequence travels the same
            // diagonal line.
            double left = MainPage._random.Next((int)canvas.Width - 64);
            double right = MainPage._random.Next((int)canvas.Width - 64);
            // Between 2 and 9 enemies.
            var enemyCount = MainPage._random.Next(8) + 2;
            var canvasChildren = canvas.Children;

            // One counter captured by every enemy's closures, counting how many enemies in a row
            // were shot in index order.
            var expectedIndex = 0;

            for (var enemyIndex = 0; enemyIndex < enemyCount; enemyIndex++)
            {
                var enemy = new Enemy(_basicEnemySequenceImage, 10);
                // A for-loop variable is shared by all closures, so each enemy needs its own copy
                // of its index.
                var index = enemyIndex;
                // Enemies start 0.3 seconds apart and cross in 5 seconds from (left, -64) to
                // (right, canvas height).
                var anim = AnimationBuilder.BeginSequence()
                    .Wait(0.3 * enemyIndex)
                    .Add
                    (
                        () => canvasChildren.Add(enemy)
                    )
                    .BeginPrematureEndCondition
                    (
                        () => enemy.Health <= 0
                    )
                        .BeginParallel()
                        .Range
                        (
                            left,
                            right,
                            5,
                            value => Canvas.SetLeft(enemy, value)
                        )
                        .Range
                        (
                            -64.0,
                            canvas.Height,
                            5,
                            value => Canvas.SetTop(enemy, value)
                        )
                        .EndParallel()
                    .EndPrematureEndCondition()
                    .ExplodeIfDead(enemy, 0.5)
                    .Add
                    (
                        () => canvasChildren.Remove(enemy)
                    )
                    .BeginRunCondition
                    (
                        () => enemy._killedByShoot
                              && index == expectedIndex
                    )
                    .BeginSequence()
                    .Add
                    (
                        () => expectedIndex++
                    )
                    .BeginRunCondition
                    (
                        () => expectedIndex == enemyCount
                    )
                    .Add
                    (
                        () => 
                        {
                            // The item appears where the last enemy of the sequence was.
                            var item = Items.ItemsFactory.CreateRandomItem();
                            item.SetCenterX(enemy.GetCenterX());
                            item.SetCenterY(enemy.GetCenterY());
                            // The cast to IItem supplies the animation that drives the item.
                            var itemObject = (Items.IItem)item;
                            var itemAnimation = itemObject.CreateAnimation();
                            MainPage.AddAnimation(itemAnimation);
                        }
                    )
                    .EndRunCondition()
                    .EndSequence()
                    .EndRunCondition()
                    .EndSequence();

                MainPage.AddAnimation(anim);
            }
        }

        /// <summary>
        /// The enemy moves from just above the canvas to its bottom. The rate is (30 + 0..89) ×
        /// speed; for example, a draw of 60 at speed 0.5 gives 45.
        /// </summary>
        public IAnimation CreateGoDownAnimation(double speed)
        {
            var canvasChildren = MainPage._instance.canvas.Children;
            return AnimationBuilder.BeginSequence()
                .Add(() => canvasChildren.Add(this))
                .BeginPrematureEndCondition(() => this.Health <= 0)
                    .RangeBySpeed(-this.Height, MainPage._instance.canvas.Height, (30 + MainPage._random.Next(90)) * speed, value => Canvas.SetTop(this, value))
                .EndPrematureEndCondition()
                .ExplodeIfDead(this, 1)
                .Add(() => canvasChildren.Remove(this))
                .EndSequence();
        }

        public IAnimation CreateBoss1Animation()
        {
            // The boss starts fully above the canvas and centered horizontally.
            Canvas.SetTop(this, -this.Height);
            this.SetCenterX(MainPage._instance.canvas.Width / 2);

            // _Boss1Animation never finishes on its own, so the sequence moves on only after the
            // premature-end condition sees the health at zero.
            return AnimationBuilder.BeginSequence()
                .Add(() => MainPage._instance.canvas.Children.Add(this))
                .BeginPrematureEndCondition(() => this.Health <= 0)
                    .Add(new ImperativeAnimation(_Boss1Animation()))
                .EndPrematureEndCondition()
                .ExplodeIfDead(this, 3)
                .Add(() => MainPage._instance.canvas.Children.Remove(this))
                .Add(() => _bossDefeated = true)
                .EndSequence();
        }

        IEnumerable<IAnimation> _Boss1Animation()
        {
            var canvas = MainPage._instance.canvas;
            // Widening the range by the boss's own size lets a target sit partly off-canvas.
            // Targets range from -Width up to canvas.Width - 1; for example, -128 to 799 for a
            // 128-wide boss on an 800-wide canvas.
            var canvasWidth = canvas.Width
                + this.Width;
            var canvasHeight = canvas.Height
                + this.Height;

            while (true)
            {
                var newX = MainPage._random.Next((int)canvasWidth) 
                    - Width;
                var newY = MainPage._random.Next((int)canvasHeight) 
                    - Height;
                var from = new Point(Canvas.GetLeft(this), Canvas.GetTop(this));
                var to = new Point(newX,newY);
                // Each leg starts from the boss's current position and runs at a constant speed of
                // 100 before a new random target is chosen.
                yield return AnimationBuilder.RangeBySpeed(
                    from,
                    to,
                    100.0,
                    this._PositionBoss1);
            }
        }

        private void _PositionBoss1(Point value)
        {
            Canvas.SetLeft(this, value.X);
            Canvas.SetTop(this, value.Y);
        }

        /// <summary>
        /// Moves a released shot in a straight line toward where the target stood at release time;
        /// it does not home in afterwards.
        /// </summary>
        sealed class _DirectionedShoot
            : IAnimation
        {
            readonly Point _sourcePoint;
            readonly EnemyShoot _shoot;
            readonly double _xDifference;
            readonly double _yDifference;
            readonly double _biggerDifference;
            TimeSpan _total;

            internal _DirectionedShoot(EnemyShoot shoot, FrameworkElement direction)
            {
                this._sourcePoint = shoot.GetCenterPoint();
                this._shoot = shoot;
                // Marking the shot as released stops the shooter's cleanup from removing it while
                // it flies.
                this._shoot._released = true;
                var destination = direction.GetCenterPoint();
                this._xDifference
                    = destination.X
                        - this._sourcePoint.X;
                this._yDifference
                    = destination.Y
                        - this._sourcePoint.Y;
                // Dividing by the larger axis difference makes the dominant axis move at 200 per
                // second. For example, dx = 300 and dy = -100 give a velocity of (200, -66.7) per
                // second.
                this._biggerDifference
                    = Math.Max
                        (
                            Math.Abs(this._xDifference),
                            Math.Abs(this._yDifference)
                        );
                // This guards against dividing by nearly zero when the target sits on the shot's
                // center.
                if(this._biggerDifference < 0.1)
                    this._biggerDifference = 1;
            }

            public bool IsUseless
            {
                get
                {
                    return false;
                }
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// The position comes from the accumulated time rather than from per-frame steps, so
            /// frame jitter does not add up. The method returns false and removes the shot once it
            /// reaches or passes any canvas edge.
            /// </summary>
            public bool Update(TimeSpan elapsed)
            {
                this._total += elapsed;
                var seconds = this._total
                    .TotalSeconds;
                var x = this._sourcePoint.X + seconds 
                    * this._xDifference * 200.0 / this._biggerDifference;
                var y = this._sourcePoint.Y + seconds * this._yDifference * 200.0 / this._biggerDifference;
                this._shoot.SetCenterPoint(new Point(x, y));
                var willStayOnCanvas = x > 0.0
                    && x < MainPage._instance.canvas.Width
                    && y > 0.0
                    && y < MainPage._instance.canvas.Height;
                if(!willStayOnCanvas)
                    MainPage._instance.canvas.Children.Remove(this._shoot);
                return willStayOnCanvas;
            }

            public void Dispose()
            {
                throw new NotSupportedException();
            }
        }
    }
}
