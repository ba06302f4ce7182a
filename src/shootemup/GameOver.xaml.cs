namespace ShootEmUp
{
    public partial class GameOver
    {
        /// <summary>
        /// Code-behind only loads the XAML layout; the visuals and any behavior live in the markup
        /// and other partial parts.
        /// </summary>
        public GameOver()
        {
            this.InitializeComponent();
        }
    }
}
