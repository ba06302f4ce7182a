using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.Animations;

namespace ShootEmUp
{
    public partial class PlayerCharacter : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// What sets one ship apart from the other.
        /// </summary>
        internal sealed class Traits
        {
            internal WriteableBitmap _image;
            internal int _shootDamage;
        }

        /// <summary>
        /// Index 0 is the normal ship; index 1 is the big ship, a bigger target whose shots hit
        /// harder.
        /// </summary>
        internal static readonly Traits[] _allTraits =
        {
            new Traits { _image = Extensions.LoadWriteableBitmap("Ship1"), _shootDamage = 5 },
            new Traits { _image = Extensions.LoadWriteableBitmap("Ship4"), _shootDamage = 8 },
        };

        public static PlayerCharacter _instance;

        /// <summary>
        /// 1, or 2 while an item's boost runs; each level starts from the level-start values,
        /// which the upgrade menu raises.
        /// </summary>
        internal static int _characterSpeed = 1;
        internal static int _shootSpeed = 1;
        internal static int _levelStartCharacterSpeed = 1;
        internal static int _levelStartShootSpeed = 1;
        internal static bool _levelStartAreShootsGreen;

        // The pointer over the game area, as the canvas's mouse events leave it.
        private static Point _pointer;
        private static bool _isButtonDown;
        private static bool _hasPointerLeft;

        static PlayerCharacter()
        {
            var canvas = MainPage._instance.canvas;
            canvas.MouseMove += (sender, e) => { _pointer = e.GetPosition(canvas); _hasPointerLeft = false; };
            canvas.MouseLeftButtonDown += (sender, e) => _isButtonDown = true;
            canvas.MouseLeftButtonUp += (sender, e) => _isButtonDown = false;
            canvas.MouseLeave += (sender, e) => { _hasPointerLeft = true; _isButtonDown = false; };
        }

        internal readonly Traits _traits;
        private int _health;
        private int _score;
        private bool _isReceivingDamage;
        private double _secondsSinceShoot = double.MaxValue;

        public PlayerCharacter(int shipIndex)
        {
            InitializeComponent();
            _traits = _allTraits[shipIndex];
            Width = _traits._image.PixelWidth;
            Height = _traits._image.PixelHeight;
            image.Source = _traits._image;
            Health = MaxHealth;
            this.SetCenterX(MainPage._instance.canvas.Width / 2);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int MaxHealth
        {
            get { return 100; }
        }

        public int Health
        {
            get { return _health; }
            set
            {
                _health = value;
                _OnPropertyChanged("Health");
            }
        }

        public int Score
        {
            get { return _score; }
            set
            {
                _score = value;
                _OnPropertyChanged("Score");
            }
        }

        /// <summary>
        /// The ship is dimmed while it is true.
        /// </summary>
        public bool IsReceivingDamage
        {
            get { return _isReceivingDamage; }
            set
            {
                _isReceivingDamage = value;
                image.Opacity = value ? 0.5 : 1;
            }
        }

        public bool IsPaused { get; set; }

        /// <summary>
        /// The next game starts from the menu with a new ship and none of the purchases.
        /// </summary>
        internal static void _ClearInstance()
        {
            _instance = null;
            _levelStartCharacterSpeed = 1;
            _levelStartShootSpeed = 1;
            _levelStartAreShootsGreen = false;
        }

        private void _OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Never ends by itself: the ship flies towards the pointer and fires lasers from its nose
        /// while the left button is held. The pointer leaving the game area pauses the game.
        /// </summary>
        public IAnimation CreateAnimation()
        {
            return new DelegatedAnimation { Updating = _Update };
        }

        private bool _Update(TimeSpan elapsed)
        {
            if (_hasPointerLeft)
            {
                IsPaused = true;
                return true;
            }

            var center = this.GetCenterPoint();
            var x = _pointer.X - center.X;
            var y = _pointer.Y - center.Y;
            var distance = Math.Sqrt(x * x + y * y);
            var step = 300 * _characterSpeed * elapsed.TotalSeconds;
            if (distance > step)
            {
                x *= step / distance;
                y *= step / distance;
            }
            this.SetCenterPoint(new Point(center.X + x, center.Y + y));

            _secondsSinceShoot += elapsed.TotalSeconds;
            if (_isButtonDown && _secondsSinceShoot >= 0.25 / _shootSpeed)
            {
                _secondsSinceShoot = 0;
                var laser = new Laser();
                laser.SetCenterX(center.X + x);
                Canvas.SetTop(laser, Canvas.GetTop(this) - laser.Height);
                MainPage._instance.canvas.Children.Add(laser);
                MainPage.AddAnimation(laser.CreateAnimation());
            }

            return true;
        }
    }
}
