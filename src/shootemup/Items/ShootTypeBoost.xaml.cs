/*
 * Collectible item that switches the player's shots to green. CreateAnimation puts it on the main
 * canvas, and Take either grants the boost or turns the item into points. The green state is kept
 * in the shared static Laser._areShootsGreen, which the boost sequence sets and then clears after
 * its wait step.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.AnimationBuilders;

namespace ShootEmUp.Items
{
    public partial class ShootTypeBoost : UserControl, IItem
    {
        public ShootTypeBoost()
        {
            InitializeComponent();
        }

        public Pfz.AnimationManagement.Abstract.IAnimation CreateAnimation()
        {
            // The sequence only adds the control to the canvas and has no movement step of its
            // own.
            return AnimationBuilder
                .BeginSequence()
                .Add(
                    () =>
                    {
                        MainPage._instance.canvas.Children.Add(this);
                    })
                .EndSequence();
        }

        public void Take()
        {
            if (Laser._areShootsGreen)
            {
                // If shots are green but this flag is false, neither branch runs and the item
                // stays on the canvas.
                if (PlayerCharacter._levelStartAreShootsGreen)
                {
                    var positionedScore = new PositionedScore();
                    var animation = AnimationBuilder
                        .BeginSequence()
                        .PlaySound(() => MainPage._instance.mediaElementItemAsPoints, 0.6, 1)
                        .Add(() => MainPage._instance.canvas.Children.Remove(this))
                        .Add(positionedScore.CreateAnimation(this.GetCenterX(), this.GetCenterY(), 1500))
                        .EndSequence();
                    // The score is added at once, while the sound, the removal and the floating
                    // 1500 label play later through the queued animation.
                    PlayerCharacter._instance.Score += 1500;
                    MainPage.AddAnimation(animation);
                }
            }
            else
            {
                var animation = AnimationBuilder
                    .BeginSequence()
                    .PlaySound(() => MainPage._instance.mediaElementGotItem, 0.6, 1)
                    .Add(() => MainPage._instance.canvas.Children.Remove(this))
                    .Add(() => Laser._areShootsGreen = true)
                    .Wait(30)
                    .Add(() => Laser._areShootsGreen = false)
                    .EndSequence();
                MainPage.AddAnimation(animation);
            }
        }
    }
}
