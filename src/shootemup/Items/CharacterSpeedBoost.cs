/*
 * Implements a pickup that raises the player's movement speed for a time. CreateAnimation only
 * places the item on the main canvas, while Take uses PlayerCharacter's shared static speed fields
 * to choose between granting the boost and turning the item into points, then queues the resulting
 * sequence on MainPage.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Rules;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.AnimationExtensions;
using Pfz.AnimationManagement.AnimationBuilders;
using Pfz.AnimationManagement.Animations.Groups;

namespace ShootEmUp.Items
{
    public partial class CharacterSpeedBoost : UserControl, IItem
    {
        public CharacterSpeedBoost()
        {
            InitializeComponent();
        }

        public IAnimation CreateAnimation()
        {
            return AnimationBuilder.BeginSequence(false)
                .Add(() => MainPage._instance.canvas.Children.Add(this))
                .EndSequence();
        }

        public void Take()
        {
            // Any speed other than 1 is treated as a boost already in effect.
            if (PlayerCharacter._characterSpeed != 1)
            {
                // Não conseguiu pegar.
                if (PlayerCharacter._levelStartCharacterSpeed != 1)
                {
                    // Points are given only when the level itself started above speed 1; if it
                    // started at 1 and a timed boost is running, Take does nothing and the item
                    // stays on the canvas.
                    var positionedScore = new PositionedScore();

                    var animation = AnimationBuilder.BeginSequence(false)
                        .PlaySound(() => MainPage._instance.mediaElementItemAsPoints, 0.6, 1)
                        .Add(() => MainPage._instance.canvas.Children.Remove(this))
                        .Add(positionedScore.CreateAnimation(this.GetCenterX(), this.GetCenterY(), 500))
                        .EndSequence();

                    // The 500 points are added at once, before the queued sequence plays its sound
                    // and floating score.
                    PlayerCharacter._instance.Score += 500;

                    MainPage.AddAnimation(animation);
                }
            }
            else
            {
                // Sets speed to 2 and, after Wait(30), back to 1; that reset is what lets a later
                // pickup of this item grant the boost again.
                var animation = AnimationBuilder.BeginSequence(false)
                    .PlaySound(() => MainPage._instance.mediaElementGotItem, 0.6, 1)

                    .Add(() => MainPage._instance.canvas.Children.Remove(this))
                    .Add(() => PlayerCharacter._characterSpeed = 2)
                    .Wait(30)
                    .Add(() => PlayerCharacter._characterSpeed = 1)

                    .EndSequence();

                MainPage.AddAnimation(animation);
            }
        }
    }
}
