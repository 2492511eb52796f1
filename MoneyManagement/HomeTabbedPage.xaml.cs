/*
 * Defines the app's tabbed home page, whose content is declared in its XAML markup.
 */
using FAB.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MoneyManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeTabbedPage : TabbedPage
    {
        private string page;

        public HomeTabbedPage()
        {
            // Builds the page from its compiled XAML, so it must run before named elements are
            // used.
            InitializeComponent();
        }
    }
}
