using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;

namespace ShootEmUp
{
    /// <summary>
    /// Points shown for a moment where they were won.
    /// </summary>
    public sealed class PositionedScore : ContentControl
    {
        /// <summary>
        /// Shows the points centred at the given place, fades them out over a second and then
        /// removes them from the canvas.
        /// </summary>
        public IAnimation CreateAnimation(double centerX, double centerY, int points)
        {
            Width = 100;
            Height = 20;
            HorizontalContentAlignment = HorizontalAlignment.Center;
            Content = new TextBlock { Text = points.ToString(), Foreground = new SolidColorBrush(Colors.Yellow) };
            this.SetCenterX(centerX);
            this.SetCenterY(centerY);

            var canvasChildren = MainPage._instance.canvas.Children;
            return AnimationBuilder.BeginSequence(false)
                .Add(() => canvasChildren.Add(this))
                .Range(1.0, 0.0, 1, value => Opacity = value)
                .Add(() => canvasChildren.Remove(this))
                .EndSequence();
        }
    }
}
