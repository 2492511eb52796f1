/*
 * A PIN-style login screen. Digit buttons append to a password string and reveal up to four dots,
 * and startcall clears both. endcall compares the entry with the stored user's password. On a
 * match it opens the page named in the constructor. In every case it then removes itself and
 * completes CompletedTask with the outcome.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MoneyManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {

        /// <summary>
        /// Digits pressed since the last reset; it decides how many dots show.
        /// </summary>
        int count;
        string password;

        /// <summary>
        /// A class name inside the MoneyManagement namespace, resolved by reflection in endcall.
        /// </summary>
        string Page;
        public LoginPage(string page)
        {
            Page = page;
            InitializeComponent();
            // endcall sets the result: true when the digits entered match the stored password.
            Completed = new TaskCompletionSource<bool>();
            CompletedTask = Completed.Task;
        }

        TaskCompletionSource<bool> Completed { get; set; }
        public Task<bool> CompletedTask { get; private set; }

        public void startcall(object sender, EventArgs e)
        {
            password = null;
            count = 0;
            password1.IsVisible = false;
            password2.IsVisible = false;
            password3.IsVisible = false;
            password4.IsVisible = false;
        }

        public async void endcall(object sender, EventArgs e)
        {
            TBL_user user = await App.Database.GetpasswordAsync();
            bool right = password == user.login_password;
            if (right)
            {
                // The target type is built with its parameterless constructor and pushed before
                // this page is removed.
                await Navigation.PushAsync((ContentPage)Activator.CreateInstance(Type.GetType("MoneyManagement." + Page)));
            }
            Navigation.RemovePage(this);
            // SetResult throws if the task is already complete, so endcall may finish only once
            // per page.
            Completed.SetResult(right);
        }
        

        void Selectnumber(object sender, EventArgs e)
        {
            string text = ((Button)sender).Text;
            // Presses beyond four still append digits but show no more dots; pressing 1, 2, 3
            // gives "123" and three dots.
            count = count + 1;
            password += text;


            // Each branch only switches dots on; startcall hides them again.
            if (count == 1)
            {
                password1.IsVisible = true;
            }
            else if (count == 2)
            {
                password1.IsVisible = true;
                password2.IsVisible = true;
            }
            else if (count == 3)
            {
                password1.IsVisible = true;
                password2.IsVisible = true;
                password3.IsVisible = true;
            }
            else if (count == 4)
            {
                password1.IsVisible = true;
                password2.IsVisible = true;
                password3.IsVisible = true;
                password4.IsVisible = true;
            }



        }

    }
}
