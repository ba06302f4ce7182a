/*
 * Settings for the third level: the same three spawn actions as Level2, with shooter enemies given
 * the largest number, and the same boss as Level2.
 */
namespace ShootEmUp.Levels
{
	using Pfz.AnimationManagement;
	using Pfz.AnimationManagement.Abstract;
	using Pfz.AnimationManagement.Animations.Groups;
	using Pfz.AnimationManagement.AnimationBuilders;
	using System;
	using System.Windows;
	using System.Windows.Automation;
	using System.Windows.Automation.Peers;
	using System.Windows.Automation.Provider;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;

	public sealed class Level3 : BaseLevel
	{
		protected override void InitializeEnemyRandomizer(RandomChooser<Action> randomizer)
		{
			// The numbers still sum to 10, now 5 shooter, 4 basic and 1 sequence.
			randomizer.Add(5, Enemy._CreateShooterEnemy);
			randomizer.Add(4, Enemy._CreateBasicEnemy);
			randomizer.Add(1, Enemy._CreateEnemySequence);
		}

		protected override Enemy CreateBoss()
		{
			// Same image and value 1000 as Level2.
			return new Enemy(Enemy._boss1Image, 1000);
		}

		protected override IAnimation CreateBossAnimation(Enemy boss)
		{
			return boss.CreateBoss1Animation();
		}
	}
}
