/*
 * Settings for the second level: adds shooter enemies to the randomizer's choices and keeps the
 * first level's boss image and animation.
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

	public sealed class Level2 : BaseLevel
	{
		protected override void InitializeEnemyRandomizer(RandomChooser<Action> randomizer)
		{
			// The numbers still sum to 10: 8 basic, 1 sequence and 1 shooter.
			randomizer.Add(8, Enemy._CreateBasicEnemy);
			randomizer.Add(1, Enemy._CreateEnemySequence);
			randomizer.Add(1, Enemy._CreateShooterEnemy);
		}

		protected override Enemy CreateBoss()
		{
			// Passes 1000 here, where Level1 passes 800.
			return new Enemy(Enemy._boss1Image, 1000);
		}

		protected override IAnimation CreateBossAnimation(Enemy boss)
		{
			return boss.CreateBoss1Animation();
		}
	}
}
