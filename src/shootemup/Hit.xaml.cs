namespace ShootEmUp
{
    public partial class Hit
    {
        /// <summary>
        /// Code-behind only loads the XAML; intensity and the hit animation are defined in other
        /// partial parts.
        /// </summary>
        public Hit()
        {
            this.InitializeComponent();
        }
    }
}
