using System.Windows;
using System.Windows.Controls;
using Pfz.AnimationManagement;
using Pfz.AnimationManagement.Abstract;

namespace ShootEmUp
{
    public partial class ChooseShip : UserControl
    {
        /// <summary>
        /// Fills the two buttons with the images of the first two ship traits; index 0 is the
        /// normal ship and index 1 is the big ship. Choosing a ship ends the start menu through
        /// MainPage.Start.
        /// </summary>
        public ChooseShip()
        {
            this.InitializeComponent();

            this.imageNormal.Source = PlayerCharacter._allTraits[0]._image;
            this.imageBig.Source = PlayerCharacter._allTraits[1]._image;

            this.buttonNormal.Click += this.buttonNormal_Click;
            this.buttonBig.Click += this.buttonBig_Click;
        }

        /// <summary>
        /// Set after the first choice so that later clicks, or a click on the other button, cannot
        /// start the game a second time.
        /// </summary>
        private bool _isUseless;

        private void buttonNormal_Click(object sender, RoutedEventArgs e)
        {
            if (this._isUseless) return;

            MainPage.Start(0);

            this._isUseless = true;
        }

        private void buttonBig_Click(object sender, RoutedEventArgs e)
        {
            if (this._isUseless) return;

            MainPage.Start(1);

            this._isUseless = true;
        }
    }
}
