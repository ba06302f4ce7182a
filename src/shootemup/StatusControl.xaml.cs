/*
 * Status display control; its constructor only loads its markup.
 */
namespace ShootEmUp
{
    public partial class StatusControl
    {
        public StatusControl()
        {
            this.InitializeComponent();
        }
    }
}
