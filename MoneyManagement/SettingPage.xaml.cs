/*
 * Shows a settings list and routes its Security entry either straight to SettingDetailsPage or
 * through a password check first. Selecting Security reads the stored password record; if none
 * exists or its password is null, the details page opens directly, otherwise LoginPage is pushed
 * with this page's name and its CompletedTask is awaited.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MoneyManagement
{
    public interface IToastMessage
    {
        void DisplayMessage(string message);
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingPage : ContentPage
	{
        List<PersonList> _listOfPeople;
        string page = "SettingDetailsPage";

        public List<PersonList> ListOfPeople
        {
            get { return _listOfPeople; }
            set { _listOfPeople = value; OnPropertyChanged("ListOfPeople"); }
        }

        public SettingPage ()
		{
			InitializeComponent ();			
		}
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rebuilt on every appearance, giving one "Private" group with a single Security item
            // whose itemid 1 drives the selection switch.
            List<PersonList> Peopledata = new List<PersonList> {
                new PersonList {
                    Heading = "Private",
                }
            };
            Peopledata[0].Add(new Settinglist {Settingitem = "Security", itemid = 1});
            
   
            List.ItemsSource = Peopledata;
        }
        void SearchResults_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // Items whose itemid has no case do nothing.
            switch (((Settinglist)e.SelectedItem).itemid)
            {
                case 1:
                    Security();
                    break;
            }
        }
        public async void Security()

        {

            var user = await App.Database.GetpasswordAsync();

            if (user == null)
            {
                this.Navigation.PushAsync(new SettingDetailsPage());
                return;
            }
            // A stored record with a null password is treated the same as having no record.
            if (user.login_password == null)
            {
                this.Navigation.PushAsync(new SettingDetailsPage());
                return;
            }
            LoginPage Page = new LoginPage(page);
            this.Navigation.PushAsync(Page);
            // Suspends until LoginPage completes its task; only a false result shows the alert.
            bool confirm = await Page.CompletedTask;
            if (!confirm)
                ///Failed to authenticate  user. or kept some information blank
                DisplayAlert("Login Failed", "Failed", "Cancel");
        }
    }
}
