/*
 * Builds a master-detail page whose drawer lists five fixed titled rows and, when a row is tapped,
 * pushes the matching screen onto the detail page's navigation stack and closes the drawer. The
 * constructor fills the list from GetMasterPageLists, and OnMenuSelected handles each tap and then
 * clears the selection.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MoneyManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuMasterDetailsPage : MasterDetailPage
    {
        public MenuMasterDetailsPage()
        {
            InitializeComponent();

            // The list is set after InitializeComponent because that call creates
            // navigationDrawerList.
            navigationDrawerList.ItemsSource = GetMasterPageLists();
        }

        void OnMenuSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting the selection to null at the end raises another selection change with a
            // null item, which stops here.
            if (e.SelectedItem == null)
                return;
            var selected = (MasterPageList)e.SelectedItem;

            // Matching is by exact title text, so a renamed row in GetMasterPageLists stops
            // opening its screen.
            if(selected.Title=="Home")
            {
                Detail.Navigation.PushAsync(new HomeTabbedPage());
                IsPresented = false;
            }
            else if(selected.Title== "Add Income")
            {
                // This assigns the page's own Title property, which then goes into the pushed page
                // along with the category.
                Title = "SaveIncome";
                string CategoryType = "Income";
                Detail.Navigation.PushAsync(new IncomeandExpensePage(Title, CategoryType));
                IsPresented = false;
            }
            else if(selected.Title=="Add Expense")
            {
                Title = "SaveEpense";
                string CategoryType = "Expense";
                Detail.Navigation.PushAsync(new IncomeandExpensePage(Title, CategoryType));
                IsPresented = false;
            }
            else if(selected.Title=="Security" || selected.Title=="Settings")
            {
                // Both titles open the same settings screen.
                Detail.Navigation.PushAsync(new SettingPage());
                IsPresented = false;
            }
            // Clearing the selection lets the same row be tapped again.
            navigationDrawerList.SelectedItem = null;
        }

        List<MasterPageList> GetMasterPageLists()
        {
            return new List<MasterPageList>()
            {
                new MasterPageList{Title="Home"},
                new MasterPageList{Title="Add Income"},
                new MasterPageList{Title="Add Expense"},
                new MasterPageList{Title="Security"},
                new MasterPageList{Title="Settings"}

            };
        }
    }
}
