using System.Windows.Controls;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;

namespace ShootEmUp
{
    public partial class ChooseShip
    {
        /// <summary>
        /// Only loads the XAML; choosing a ship ends the start menu through MainPage.Start.
        /// </summary>
        public ChooseShip()
        {
            InitializeComponent();
        }
    }
}
