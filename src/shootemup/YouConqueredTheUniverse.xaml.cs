/*
 * End screen shown as a user control; its reset button clears the player instance, removes every
 * child of the main canvas and then resets the game animation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Pfz.AnimationManagement;

namespace ShootEmUp
{
	public partial class YouConqueredTheUniverse : UserControl
	{
		public YouConqueredTheUniverse()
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
