/*
 * A laser shot whose health sets its colour's opacity and whose animation flies it up the canvas,
 * then removes it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;

namespace ShootEmUp
{
	public partial class Laser : UserControl
	{
		internal static bool _areShootsGreen;
		private int _health = 255;
		internal readonly bool _isGreen;
		internal int _killCount;

		public Laser()
		{
			InitializeComponent();
			// The colour is fixed at construction from the static flag, so changing
			// _areShootsGreen later affects only lasers created afterwards.
			_isGreen = _areShootsGreen;
		}

		public int Health
		{
			get { return _health; }
			set
			{
				if (value < 0)
				{
					value = 0;
				}

				if (value == _health)
				{
					return;
				}

				_health = value;
				Color color;
				if (_isGreen)
				{
					// Health becomes the alpha channel: 255 is opaque and 0 is transparent.
					color = Color.FromArgb((byte) value, 0, 255, 0);
				}
				else
				{
					color = Color.FromArgb((byte) value, 255, 0, 0);
				}
				gradientStop1.Color = color;
				gradientStop2.Color = color;
			}
		}

		public IAnimation CreateAnimation()
		{
			// Climbs at speed 300 to -Height, just above the top edge, and stops early once health
			// reaches 0.
			return AnimationBuilder.BeginSequence()
				.PlaySound(() => MainPage._instance.mediaElementLaser, 0.4, 1)
				.BeginPrematureEndCondition(() => _health <= 0)
				.RangeBySpeed(Canvas.GetTop(this), -Height, 300, value => Canvas.SetTop(this, value))
				.EndPrematureEndCondition()
				.Add(() => MainPage._instance.canvas.Children.Remove(this))
				.EndSequence();
		}
	}
}
