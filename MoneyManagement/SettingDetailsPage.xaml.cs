using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MoneyManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingDetailsPage : ContentPage
    {
        string Authendication;
        string page = "SettingDetailsPage";

        /// <summary>
        /// InitializeComponent must run before UpdatePage, because UpdatePage reads and sets
        /// Enableswitch, which exists only after the XAML is loaded.
        /// </summary>
        public SettingDetailsPage()
        {
            InitializeComponent();
            UpdatePage();
        }
        /// <summary>
        /// Sets the switch from the single stored user record: a null login_password turns it off
        /// and any other value turns it on. If no record exists, the switch keeps its XAML default.
        /// The method is async void, so the constructor does not wait for it.
        /// </summary>
        public async void UpdatePage()
        {
           TBL_user userdb = await App.Database.GetpasswordAsync();
            if (userdb!=null)
            {
                if (userdb.login_password == null)
                {
                    Enableswitch.IsToggled = false;
                }
                else
                {
                    Enableswitch.IsToggled = true;
                }
            }
        }
      
        /// <summary>
        /// Keeps the password entry editable only while the switch is on.
        /// </summary>
        void Handle_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e )
        {
            if (Enableswitch.IsToggled)
            {
                Passwordentry.IsEnabled = true;
            }
            else
            {
                Passwordentry.IsEnabled = false;
            }
        }
       /// <summary>
       /// Turning protection off stores "Disable" with a null password. Turning it on stores
       /// "Enable" with the entered text. When a record already exists, its login_id is copied into
       /// the new object so the save refers to that record.
       /// </summary>
       async void Savebtn_Clicked(object sender, EventArgs e)
        {
            if (Enableswitch.IsToggled == false)
            {
                TBL_user userdb = await App.Database.GetpasswordAsync();
                if (userdb == null)
                {
                    TBL_user loginstatus = new TBL_user()
                    {
                        login_Security = "Disable",
                        login_password = null,
                        Created_date = DateTime.Now.ToString("MM/dd/yyyy"),
                    };
                    // The save is not awaited, so the button text changes as soon as the save
                    // starts.
                    App.Database.SaveItemAsync(loginstatus);
                    savebtn.Text = "Updated!";
                }       
                else
                {
                    TBL_user loginstatus = new TBL_user()
                    {
                        login_Security = "Disable",
                        login_id = userdb.login_id,
                        login_password = null,
                        Created_date = DateTime.Now.ToString("MM/dd/yyyy"),
                    };
                    App.Database.SaveItemAsync(loginstatus);
                    savebtn.Text = "Updated!";
                }
            }else if (Passwordentry.Text == null || Passwordentry.Text.Length < 4)
            {
                await DisplayAlert("Alert", "password not null and must be 4 digits", "ok");
            }else if (Enableswitch.IsToggled == true && Passwordentry.Text.Length >= 4)
            {
                TBL_user userdb = await App.Database.GetpasswordAsync();
                if (userdb == null)
                {
                    TBL_user loginstatus = new TBL_user()
                    {
                        login_Security = "Enable",
                        login_password = Passwordentry.Text,
                        Created_date = DateTime.Now.ToString("MM/dd/yyyy"),
                    };
                    App.Database.SaveItemAsync(loginstatus);
                    savebtn.Text = "Updated!";
                }        
                else
                {
                    TBL_user loginstatus = new TBL_user()
                    {
                        login_id = userdb.login_id,
                        login_Security = "Enable",
                        login_password = Passwordentry.Text,
                        Created_date = DateTime.Now.ToString("MM/dd/yyyy"),
                    };
                    App.Database.SaveItemAsync(loginstatus);
                    savebtn.Text = "Updated!";
                }
            }
        }
    }
}
