using System.Windows.Controls;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;

namespace ShootEmUp
{
    public partial class UpgradeMenu
    {
        /// <summary>
        /// Only loads the XAML; the level sequence waits on this menu's IsCompleted before
        /// continuing.
        /// </summary>
        public UpgradeMenu()
        {
            InitializeComponent();
        }
    }
}
