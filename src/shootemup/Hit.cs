/*
 * Draws an expanding ring where a hit lands. Size and Intensity write straight through to the
 * inner ellipse, and CreateAnimation returns a sequence that puts the control on the main canvas,
 * plays the hit sound, grows the ring and then removes it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Wrappers;
using Pfz.AnimationManagement.Rules;
using Pfz.AnimationManagement.Abstract;
using Pfz.AnimationManagement.AnimationExtensions;
using Pfz.AnimationManagement.AnimationBuilders;
using Pfz.AnimationManagement.Animations.Groups;

namespace ShootEmUp
{
    public partial class Hit
        : UserControl
    {
        double _size;
        byte _intensity;

        public double Size
        {
            get { return _size; }
            set
            {
                _size = value;

                this.ellipse.Width = value;
                this.ellipse.Height = value;
            }
        }

        public byte Intensity
        {
            get { return _intensity; }
            set
            {
                _intensity = value;

                // Red and green both take the value and blue stays 0, so 255 gives bright yellow
                // and 0 gives black.
                this.ellipse.Stroke = new SolidColorBrush(Color.FromArgb(255, value, value, 0));
            }
        }

        public Hit()
        {
            InitializeComponent();       
        }

        public IAnimation CreateAnimation()
        {
            return AnimationBuilder.BeginSequence(false)
                .Add(() => MainPage._instance.canvas.Children.Add(this))
                .PlaySound(()=>MainPage._instance.mediaElementHit,this._intensity / 255d,1)
                .Range(0, 20, 0.1, value => this.Size = value)
                .Add(() => MainPage._instance.canvas.Children.Remove(this))
                .EndSequence();
        }
    }
}
