/*
 * Draws one background star as a small ellipse that falls down the main page canvas and reappears
 * at the top. Its intensity sets its colour, size and stacking order together, and the animation
 * sequence it yields repeats without end.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;

namespace ShootEmUp
{
	public partial class Star : UserControl
	{
		private static readonly SolidColorBrush[] _backgrounds =
		{
			new SolidColorBrush (Color.FromArgb (255, 255, 255, 150)),
			new SolidColorBrush (Color.FromArgb (255, 200, 200, 200)),
			new SolidColorBrush (Colors.White)
		};

		public const int MaxIntensity = 20;

		private int _intensity;

		public Star ()
		{
			this.InitializeComponent ();
		}

		public int Intensity
		{
			get { return _intensity; }
			set
			{
				// Values 0 to 20 are expected: with three brushes the divisor is 10, so 0–9 picks
				// the first brush, 10–19 the second and 20 the third.
				int index = value / (MaxIntensity / (_backgrounds.Length - 1));
				ellipse.Fill = _backgrounds [index];
				Canvas.SetZIndex (this, value - 50);
				_intensity = value;

				// The diameter grows from 1 at intensity 0 to 3 at intensity 20.
				double diameter = (value / (MaxIntensity / 2.0)) + 1;
				ellipse.Width = diameter;
				ellipse.Height = diameter;
			}
		}

		public IEnumerable <IAnimation> CreateAnimation ()
		{
			var canvas = MainPage._instance.canvas;
			int maxWidth = (int) canvas.Width;

			canvas.Children.Add (this);

			while (true)
			{
				// Brighter stars fall faster, since the speed is the intensity plus one.
				yield return AnimationBuilder.BeginSequence ()
					.RangeBySpeed (
						(int) Canvas.GetTop (this),
						canvas.Height,
						_intensity + 1,
						value => Canvas.SetTop (this, value))
						.EndSequence ();

				int newX = MainPage._random.Next (maxWidth);
				// Respawns just above the top edge, between 0 and 29 units up.
				int newY = - MainPage._random.Next (30);
				int newIntensity = MainPage._random.Next (MaxIntensity + 1);

				Canvas.SetLeft (this, newX);
				Canvas.SetTop (this, newY);
				Intensity = newIntensity;
			}
		}
	}
}
