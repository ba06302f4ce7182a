/*
 * Defines the user control for an enemy projectile, with two flags that other code in the assembly
 * sets and reads; nothing here changes them, so both start false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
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
    public partial class EnemyShoot
        : UserControl
    {
        /// <summary>
        /// Tiro foi liberado.
        /// </summary>
        internal bool _released;

        /// <summary>
        /// Já acertou o personagem.
        /// </summary>
        internal bool _hitPlayerCharacter;

        public EnemyShoot()
        {
            // Builds the children declared in markup, which must exist before anything uses them.
            InitializeComponent();
        }
    }
}
