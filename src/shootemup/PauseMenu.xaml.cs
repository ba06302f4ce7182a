/*
 * Pause overlay sized to the main canvas. Resume clears the player's pause flag; Restart drops the
 * player instance, empties the canvas and resets the game animation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace ShootEmUp
{
	public partial class PauseMenu : UserControl
	{
		public PauseMenu()
		{
			InitializeComponent();
			// The size is copied from the canvas once, here, so later changes to the canvas size
			// are not followed.
			Width = MainPage._instance.canvas.Width;
			Height = MainPage._instance.canvas.Height;
			buttonResume.Click += buttonResume_Click;
			buttonRestart.Click += buttonRestart_Click;
		}

		private void buttonRestart_Click(object sender, RoutedEventArgs e)
		{
			PlayerCharacter._ClearInstance();
			MainPage._instance.canvas.Children.Clear();
			MainPage._gameAnimation.Reset();
		}

		private void buttonResume_Click(object sender, RoutedEventArgs e)
		{
			PlayerCharacter._instance.IsPaused = false;
		}
	}
}
