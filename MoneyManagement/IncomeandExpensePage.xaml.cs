/*
 * Lets the user record one income or expense entry under a category type supplied by the caller,
 * and add new categories for that type. The constructor loads that type's category names into the
 * picker. Save checks the amount and category, looks up the category's id by name, writes the
 * entry and removes the page. A popup takes a new category name, checks it against every stored
 * category ignoring case, saves it, then reloads the picker with the new name selected. Focus
 * handlers move the popup while its entry is being edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MoneyManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomeandExpensePage : ContentPage
    {
        DateTime selecteddate;
        int Selectednameid;
        /// <summary>
        /// Set once in the constructor; used to filter the picker's categories and stored on each
        /// new entry and new category.
        /// </summary>
        string categorytype;
        string name;
        public IncomeandExpensePage(string title, string categorytype)
        {
            InitializeComponent();
            this.Title = title;
            this.categorytype = categorytype;
            // Not awaited, so the picker fills after the constructor has returned.
            CategorynamelistAsync();
        }
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            IsToShowPopup(true);
            categoryname.Focus();
        }
        private void IsToShowPopup(bool IsToShow)
        {
            overlayview.IsVisible = IsToShow;
            popupLoginView.IsVisible = IsToShow;
        }
        public void pickervalue(string categoryname)
        {
            // Sets the selection on the main thread; it only takes effect if the name is in the
            // picker's current list.
            Device.BeginInvokeOnMainThread(() =>
            {
                name = categoryname;
                picker.SelectedItem = name;
            });
        }
        /// <summary>
        /// Replaces the picker's whole list on each call, then selects catename; the default null
        /// leaves nothing selected.
        /// </summary>
        public async void CategorynamelistAsync(string catename = null)
        {
            var categorylist = await App.Database.GetcategorylistAsync(categorytype);
            Device.BeginInvokeOnMainThread(() =>
            {
                List<string> lists = new List<string>();
                foreach (var a in categorylist)
                {
                    lists.Add(a.category_name);
                }
                picker.ItemsSource = lists;
                picker.SelectedItem = catename;
            });
        }

        private void savebtn_Clicked(object sender, EventArgs e)
        {
            validationAsync();
        }

        private void OnSelectedDate(object sender, DateChangedEventArgs args)
        {
            selecteddate = args.NewDate;
        }
        /// <summary>
        /// Looks up the category by name and keeps its id in Selectednameid.
        /// </summary>
        public async void CategoryidAsync(string selectedname)
        {
            var selectedcategory = await App.Database.GetidAsync(selectedname);
            Selectednameid = selectedcategory.category_id;
        }
        public void Onfocus(object sender, FocusEventArgs focus)
        {
            // A factor of 0 puts the popup's top at the parent's top while the entry has focus.
            RelativeLayout.SetYConstraint(popupLoginView, Constraint.RelativeToParent((Parent) => { return 0 * Parent.Height; }));
        }
        public void Offfocus(object sender, FocusEventArgs focus)
        {
            // Puts the popup back at half the parent's height minus 100; for a parent 800 high, Y
            // is 300.
            RelativeLayout.SetYConstraint(popupLoginView, Constraint.RelativeToParent((Parent) => { return 0.5 * Parent.Height - 100; }));
        }
        public void Clear()
        {
            amountentry.Text = "";
            // Index -1 clears the selection, and the date goes back to today.
            picker.SelectedIndex = -1;
            datedentry.Date = DateTime.Now;
        }
        public async void validationAsync()
        {
            string amountvalue = amountentry.Text;
            TBL_IncomeandExpenseDetails tblobj = new TBL_IncomeandExpenseDetails();
            // Missing fields are reported first, then the digit check runs, and only then is
            // anything written.
            if (picker.SelectedIndex == -1 || string.IsNullOrEmpty(amountentry.Text))
            {
                if (picker.SelectedIndex == -1 && string.IsNullOrEmpty(amountentry.Text))
                {
                    DisplayAlert("Alert", "Please enter amount and category  ", "ok");
                }
                else if (string.IsNullOrEmpty(amountentry.Text))
                {
                    DisplayAlert("Alert", "Please enter amount", "ok");

                }
                else if (picker.SelectedIndex == -1)
                {
                    DisplayAlert("Alert", "Please select category", "ok");
                }
            }
            else if (!amountvalue.All(char.IsDigit))
            {
                DisplayAlert("Alert", "Please enter valid amount", "ok");
            }
            else
            {

                // The category's id is looked up by its displayed name, not kept from the
                // selection.
                string Selectedcategoryname = picker.Items[picker.SelectedIndex];

                var selectedcategory = await App.Database.GetidAsync(Selectedcategoryname);
                int categoryid = selectedcategory.category_id;

                tblobj.IncAndExp_amount = Convert.ToDouble(amountentry.Text);
                tblobj.IncAndExp_categoryid = categoryid;
                tblobj.IncAndExp_type = categorytype;

                DateTime dtadd = datedentry.Date;
                // The entry date is stored as text with the full month name, while the recorded
                // date uses two-digit month/day/year, so the two fields differ in format.
                tblobj.IncAndExp_date = dtadd.ToString("MMMM d, yyyy");
                tblobj.IncAndExprecorded_date = DateTime.Now.ToString("MM/dd/yyyy");
                await App.Database.SaveItemAsync(tblobj);
                Navigation.RemovePage(this);
                Clear();
            }
        }
        /// <summary>
        /// The duplicate check uses every category from getCategoryItemsAsync, of any type,
        /// compared in lower case.
        /// </summary>
        async private void Okbtn_Clicked(object sender, EventArgs e)
        {
            int num = 0;
            var categorylist = await App.Database.getCategoryItemsAsync();
            List<string> li = new List<string>();
            // num1 is true only when the whole text parses as an int: "123" is rejected, "abc1" is
            // not.
            bool num1 = int.TryParse(categoryname.Text, out num);
            foreach (var a in categorylist)
            {
                li.Add(a.category_name.ToLower());
            }

            if (string.IsNullOrEmpty(categoryname.Text))
            {
                DisplayAlert("Alert", "category is null", "ok");
            }
            else if (li.Contains(categoryname.Text.ToLower()))
            {
                DisplayAlert("Alert", "categorytype is already exist", "ok");
            }
            else if (categoryname.Text.Length > 0 && categoryname.Text.Trim().Length == 0 || num1 == true)
            {
                DisplayAlert("Alert", "Please enter valid one", "ok");
            }
            else
            {
                TBL_category tblcategory = new TBL_category();
                tblcategory.category_name = categoryname.Text;
                tblcategory.category_type = categorytype;
                // Written with the current culture's default date format.
                tblcategory.categoryrecorded_date = DateTime.Now.ToString();
                await App.Database.SaveItemAsync(tblcategory);
                // The picker is reloaded with the new name selected before the entry is cleared.
                CategorynamelistAsync(categoryname.Text);
                categoryname.Text = null;
                IsToShowPopup(false);
            }
        }

        async private void Cancekbtn_Clicked(object sender, EventArgs e)
        {
            // Closes the popup and discards the typed name.
            IsToShowPopup(false);
            categoryname.Text = null;
        }

        private void backbtn_Clicked(object sender, EventArgs e)
        {
            // Leaves the page without saving anything.
            Navigation.RemovePage(this);
        }
    }
}
