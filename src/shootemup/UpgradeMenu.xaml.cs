/*
 * Lets the player spend score on a repair and on three one-time upgrades. Each buy handler asks
 * its _Check method for an ItemStatus, subtracts the price, and sets a static level-start field on
 * PlayerCharacter. It then calls _InvalidateButtons to recolour every button: green when owned,
 * white when affordable, red when not. IsCompleted turns true once OK is clicked, and nothing here
 * sets it back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ShootEmUp
{
	public partial class UpgradeMenu : UserControl
	{
		public UpgradeMenu()
		{
			InitializeComponent();
			buttonOK.Click += delegate(object sender, RoutedEventArgs e)
			{
				IsCompleted = true;
			};
			// Colours the buttons at construction, so PlayerCharacter._instance must already exist
			// when the menu is created.
			_InvalidateButtons();
			buttonFasterShip.Click += buttonFasterShip_Click;
			buttonFasterShoots.Click += buttonFasterShoots_Click;
			buttonStrongerShoots.Click += buttonStrongerShoots_Click;
			buttonRepair.Click += buttonRepair_Click;
			DataContext = PlayerCharacter._instance;
		}
		
		public bool IsCompleted
		{
			get;
			private set;
		}

		private void buttonRepair_Click(object sender, RoutedEventArgs e)
		{
			PlayerCharacter player = PlayerCharacter._instance;
			// Full health is checked before score, so a full-health player with under 1000 points
			// gets the "no repair needed" message.
			if (player.Health == player.MaxHealth)
			{
				MessageBox.Show("Your ship don't need to be repaired.");
				return;
			}
			if (player.Score < 1000)
			{
				MessageBox.Show("You don't have enough points to repair your ship.");
				return;
			}
			player.Health = player.MaxHealth;
			// Example: a score of 1500 drops to 500. Health is now full, so the repair button
			// turns green.
			player.Score -= 1000;
			_InvalidateButtons();
		}

		private void buttonFasterShip_Click(object sender, RoutedEventArgs e)
		{
			switch(_CheckFasterShip())
			{
				case ItemStatus.AlreadyHave:
					MessageBox.Show("You already have this item.");
					break;
				case ItemStatus.CantBuy:
					MessageBox.Show("You don't have enough money to buy this item.");
					break;
				case ItemStatus.CanBuy:
					PlayerCharacter._instance.Score -= 5000;
					// Any value above 1 makes _CheckFasterShip return AlreadyHave, which blocks a
					// second purchase.
					PlayerCharacter._levelStartCharacterSpeed = 2;
					_InvalidateButtons();
					break;
				default:
					// _CheckFasterShip returns only the three handled values, so this branch is
					// reached only if that method changes.
					throw new InvalidOperationException("Something went wrong.");
			}
		}

		private void buttonFasterShoots_Click(object sender, RoutedEventArgs e)
		{
			switch (_CheckFasterShoots())
			{
				case ItemStatus.AlreadyHave:
					MessageBox.Show("You already have this item.");
					break;
				case ItemStatus.CantBuy:
					MessageBox.Show("You don't have enough money to buy this item.");
					break;
				case ItemStatus.CanBuy:
					PlayerCharacter._instance.Score -= 10000;
					PlayerCharacter._levelStartShootSpeed = 2;
					_InvalidateButtons();
					break;
				default:
					throw new InvalidOperationException("Something went wrong.");
			}
		}
		
		private void buttonStrongerShoots_Click(object sender, RoutedEventArgs e)
		{
			switch (_CheckStrongerShoots())
			{
				case ItemStatus.AlreadyHave:
					MessageBox.Show("You already have this item.");
					break;
				case ItemStatus.CantBuy:
					MessageBox.Show("You don't have enough money to buy this item.");
					break;
				case ItemStatus.CanBuy:
					PlayerCharacter._instance.Score -= 15000;
					PlayerCharacter._levelStartAreShootsGreen = true;
					_InvalidateButtons();
					break;
				default:
					throw new InvalidOperationException("Something went wrong.");
			}
		}

		private void _InvalidateButtons()
		{
			PlayerCharacter player = PlayerCharacter._instance;
			// Uses the same precedence as buttonRepair_Click: green at full health, whatever the
			// score.
			if (player.Health == player.MaxHealth)
			{
				buttonRepair.Background = new SolidColorBrush(Colors.Green);
			}
			else if(player.Score >= 1000)
			{
				buttonRepair.Background = new SolidColorBrush(Colors.White);
			}
			else
			{
				buttonRepair.Background = new SolidColorBrush(Colors.Red);
			}
			buttonFasterShip.Background = _GetBrush(_CheckFasterShip());
			buttonFasterShoots.Background = _GetBrush(_CheckFasterShoots());
			buttonStrongerShoots.Background = _GetBrush(_CheckStrongerShoots());
		}
		
		/// <summary>
		/// Returns a new brush on each call, mapping each status to the colour used for it in
		/// _InvalidateButtons.
		/// </summary>
		private static SolidColorBrush _GetBrush(ItemStatus status)
		{
			switch(status)
			{
				case ItemStatus.CantBuy:
					return new SolidColorBrush(Colors.Red);
				case ItemStatus.CanBuy:
					return new SolidColorBrush(Colors.White);
				case ItemStatus.AlreadyHave:
					return new SolidColorBrush(Colors.Green);
				default:
					throw new ArgumentException("status is invalid.");
			}
		}
		
		/// <summary>
		/// Ownership is checked before price. Example: speed 1 with score 4999 gives CantBuy, and
		/// score 5000 gives CanBuy.
		/// </summary>
		private static ItemStatus _CheckFasterShip()
		{
			if(PlayerCharacter._levelStartCharacterSpeed > 1)
			{
				return ItemStatus.AlreadyHave;
			}
			if(PlayerCharacter._instance.Score >= 5000)
			{
				return ItemStatus.CanBuy;
			}
			return ItemStatus.CantBuy;
		}
		
		private static ItemStatus _CheckFasterShoots()
		{
			if(PlayerCharacter._levelStartShootSpeed > 1)
			{
				return ItemStatus.AlreadyHave;
			}
			if(PlayerCharacter._instance.Score >= 10000)
			{
				return ItemStatus.CanBuy;
			}
			return ItemStatus.CantBuy;
		}
		
		/// <summary>
		/// Once the flag is true, the result is AlreadyHave whatever the score, and the price is
		/// 15000 otherwise.
		/// </summary>
		private static ItemStatus _CheckStrongerShoots()
		{
			if(PlayerCharacter._levelStartAreShootsGreen)
			{
				return ItemStatus.AlreadyHave;
			}
			if(PlayerCharacter._instance.Score >= 15000)
			{
				return ItemStatus.CanBuy;
			}
			return ItemStatus.CantBuy;
		}
	}
}
