/*
 * Settings for the first level: which enemy spawn actions the randomizer may pick, and a boss made
 * from _boss1Image that uses the Boss1 animation.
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

	public sealed class Level1 : BaseLevel
	{
		protected override void InitializeEnemyRandomizer(RandomChooser<Action> randomizer)
		{
			// The numbers given here sum to 10, as in the other levels, and basic enemies get 9 of
			// them.
			randomizer.Add(9, Enemy._CreateBasicEnemy);
			randomizer.Add(1, Enemy._CreateEnemySequence);
		}

		protected override Enemy CreateBoss()
		{
			return new Enemy(Enemy._boss1Image, 800);
		}

		protected override IAnimation CreateBossAnimation(Enemy boss)
		{
			return boss.CreateBoss1Animation();
		}
	}
}
