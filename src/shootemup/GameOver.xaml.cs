/*
 * Shows the game-over screen; its reset button drops the current ship and its purchases, empties
 * the canvas and resets the game animation, whose sequence begins with the start menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Pfz.AnimationManagement;

namespace ShootEmUp
{
	public partial class GameOver : UserControl
	{
		public GameOver()
		{
			InitializeComponent();
			buttonReset.Click += buttonReset_Click;
		}

		void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			PlayerCharacter._ClearInstance();
			MainPage._instance.canvas.Children.Clear();
			MainPage._gameAnimation.Reset();
		}
	}
}
