using System.Windows.Controls;

namespace Luminar4.TopToolBar.Views
{
    /// <summary>
    /// Interaction logic for TopToolbarView.xaml
    /// </summary>
    public partial class TopToolbarView : UserControl
    {
        public TopToolbarView()
        {
            // Builds the XAML-declared layout; without this call the toolbar stays empty.
            this.InitializeComponent();
        }
    }
}
