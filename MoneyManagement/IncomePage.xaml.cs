/*
 * Shows the stored income records in a list, with a grand total and a per-row remaining total, and
 * lets the user narrow the list to today, this week or this month. Every view loads the "Income"
 * rows from App.Database and sums their amounts into Amountlbl. It then finds each row's category
 * by id and builds Listviewmodel rows for IncomeList. The constructor and OnAppearing both call
 * incomelist, so the full list loads when the page is built and again each time it appears. The
 * Day, Week and Month handlers reuse the same summing and row-building steps on a filtered copy of
 * the records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace MoneyManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomePage : ContentPage
    {
        public IncomePage()
        {
            InitializeComponent();
            incomelist();
        }
        /// <summary>
        /// Loads every income record, writes their sum to Amountlbl, and binds one row per matching
        /// category to IncomeList. If no rows are built, it shows the empty-list label instead.
        /// Callers cannot await it, because it is async void.
        /// </summary>
        public async void incomelist()
        {
            double Fulltotal = 0;
            double subtotal = 0;

            string Type ="Income";

            List<TBL_IncomeandExpenseDetails> incomeItem = await App.Database.GetItemsAsync(Type);
            List<Listviewmodel> incomelist = new List<Listviewmodel>();

            // The grand total is summed before any row is built, because each row's running total
            // is worked out by subtracting from it.
            for (int i = 0; i < incomeItem.Count; i++)
            {
                Fulltotal += incomeItem[i].IncAndExp_amount;
            }
            Amountlbl.Text = Fulltotal.ToString();

            for (int i = 0; i < incomeItem.Count; i++)
            {
                int id = incomeItem[i].IncAndExp_categoryid;

                // The category table is queried again for each income record, and a record is
                // paired with every category whose id equals its category id.
                foreach (TBL_category Item in await App.Database.getCategoryItemsAsync())
                {
                    if (Item.category_id == id)
                    {
                        Listviewmodel inc = new Listviewmodel();

                        // Capitalises only the first letter, so "salary" becomes "Salary". First()
                        // throws on an empty category name.
                        string categoryname = Item.category_name.First().ToString().ToUpper() + Item.category_name.Substring(1);
                        inc.date = incomeItem[i].IncAndExp_date;
                        inc.amount = incomeItem[i].IncAndExp_amount;
                        inc.categoryname = categoryname;


                        // Each row shows the amount left from that record to the end of the list.
                        // For amounts 100, 50 and 30, Fulltotal is 180, so the rows show 180,
                        // 180-100=80 and 80-50=30. This assumes each record matches exactly one
                        // category, since subtotal only grows when a row is built.
                        if (i == 0)
                        {
                            inc.total = Fulltotal;
                        }
                        else
                        {
                            subtotal += incomeItem[i - 1].IncAndExp_amount;
                            inc.total = Fulltotal - subtotal;
                        }
                        incomelist.Add(inc);
                    }
                }
            }

            // Only the non-empty case makes the list and both amount labels visible again, after
            // an earlier empty result has hidden the list.
            if (incomelist.Count != 0)
            {
                IncomeList.ItemsSource = incomelist; //list box items
                IncomeList.IsVisible = true;                
                Emptylist.IsVisible = false;
                Amountlbl.IsVisible = true;
                amountlbl.IsVisible = true;
            }
            else
            {
                ShowEmptyList(IsToShow: true);
            }
        }

        /// <summary>
        /// Requests the income categories from the database.
        /// </summary>
        public async void Incomecategory()
        {
            string Type = "Income";
            await App.Database.GetcategorylistAsync(Type);
        }

        /// <summary>
        /// Opens the entry page in income mode. When that page is popped, OnAppearing runs here
        /// again and reloads the list, so the new record shows up.
        /// </summary>
        private void Handle_FabClicked(object sender, System.EventArgs e)
        {
            string title = "Save Income";
            string type = "Income";
            Navigation.PushAsync(new IncomeandExpensePage(title,type));
        }

        /// <summary>
        /// This filter keeps entries whose month and year equal the current month and year.
        /// </summary>
        private async void MonthClicked(object sender, EventArgs e)
        {
            double Fulltotal = 0;
            double subtotal = 0;
            DateTime dateTime = DateTime.Now;
            // The month and year come from "MMMM yyyy" formatting under the current culture, and
            // the stored dates are formatted the same way, so the two sides stay comparable.
            string currentdate=(dateTime.ToString("MMMM yyyy"));

            string Type = "Income";
            List<TBL_IncomeandExpenseDetails> incomeItem = await App.Database.GetItemsAsync(Type);
            List<Listviewmodel> Monthlist = new List<Listviewmodel>();
            List<TBL_IncomeandExpenseDetails> list = new List<TBL_IncomeandExpenseDetails>();
            
            for (int i = 0; i < incomeItem.Count; i++)
            {
                // Convert.ToDateTime parses with the current culture and throws FormatException if
                // a stored date cannot be read.
                DateTime dteDate = Convert.ToDateTime(incomeItem[i].IncAndExp_date);
                string month = dteDate.ToString("MMMM yyyy");
                if (currentdate == month)
                {
                    // Copies each matching record field by field into a new object, so the
                    // filtered list does not share instances with the query result.
                    TBL_IncomeandExpenseDetails entry = new TBL_IncomeandExpenseDetails();
                    entry.IncAndExprecorded_date = incomeItem[i].IncAndExprecorded_date;
                    entry.IncAndExp_amount = incomeItem[i].IncAndExp_amount;
                    entry.IncAndExp_categoryid = incomeItem[i].IncAndExp_categoryid;
                    entry.IncAndExp_date = incomeItem[i].IncAndExp_date;
                    entry.IncAndExp_id = incomeItem[i].IncAndExp_id;
                    entry.IncAndExp_type = incomeItem[i].IncAndExp_type;
                    list.Add(entry);
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                Fulltotal += list[i].IncAndExp_amount;
            }
            Amountlbl.Text = Fulltotal.ToString();

            // Every item in list already passed the month test, so the check inside this loop is
            // always true. It only repeats the filter.
            for (int i = 0; i < list.Count; i++)
            {
                DateTime dteDate = Convert.ToDateTime(list[i].IncAndExp_date);
                string month = dteDate.ToString("MMMM yyyy");
                if (currentdate == month)
                {
                    int id = list[i].IncAndExp_categoryid;

                    foreach (TBL_category Item in await App.Database.getCategoryItemsAsync())
                    {
                        if (Item.category_id == id)
                        {
                            Listviewmodel inc = new Listviewmodel();

                            string categoryname = Item.category_name.First().ToString().ToUpper() + Item.category_name.Substring(1);
                            inc.date = list[i].IncAndExp_date;
                            inc.amount = list[i].IncAndExp_amount;
                            inc.categoryname = categoryname;


                            // Running totals follow the same subtraction as incomelist, but over
                            // the filtered list only, so the first row shows the month's total.
                            if (i == 0)
                            {
                                inc.total = Fulltotal;
                            }
                            else
                            {
                                subtotal += list[i - 1].IncAndExp_amount;
                                inc.total = Fulltotal - subtotal;
                            }
                            Monthlist.Add(inc);
                        }
                    }
                }
            }
            // Unlike incomelist, the filter handlers only replace ItemsSource and the total. They
            // never toggle the empty-list label or list visibility.
            IncomeList.ItemsSource = Monthlist; //list box items
            
        }

        private async void WeekClicked(object sender, EventArgs e)
        {
            double Fulltotal = 0;
            double subtotal = 0;
            DateTime currdate = DateTime.Now;

            // This takes the offset back to Monday, from 0 to 6; on a Sunday it is 6.
            int daysAfter = (7 + (currdate.DayOfWeek - DayOfWeek.Monday)) % 7;

            DateTime mondayDate = currdate.AddDays(-daysAfter);

            // Clamps the week's start to the first of the current month. If today is a Wednesday
            // that falls on the 2nd, Monday lies in the previous month, so the start becomes the
            // 1st, a Tuesday, and that month's earlier days are left out.
            if (mondayDate.Month != currdate.Month)
            {
               mondayDate=new DateTime(currdate.Year,currdate.Month,1);
            }

            // DayOfWeek.ToString returns the English enum name whatever the culture, so the
            // lowercase switch labels below always match.
            var dayofweek = (mondayDate.DayOfWeek.ToString()).ToLower();
            DateTime sundayDate;
            int pushdays = 0;
            // pushdays is the number of days from the start day to the following Sunday. A Monday
            // start adds 6, and a clamped Tuesday start adds 5. The end Sunday may fall in the
            // next month.
            switch (dayofweek)
            {
                case "sunday": pushdays = 0;
                    break;
                case "monday": pushdays = 6;
                    break;
                case "tuesday": pushdays = 5;
                    break;
                case "wednesday": pushdays = 4;
                    break;
                case "thursday": pushdays = 3;
                    break;
                case "friday": pushdays = 2;
                    break;
                case "saturday": pushdays = 1;
                    break;
            }
            sundayDate = mondayDate.AddDays(pushdays);

            //convert start date of the week 
            string startdateofweek = mondayDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            // Formatting and parsing back through MM/dd/yyyy drops the time of day, so both bounds
            // sit at midnight.
            DateTime Monday = DateTime.ParseExact(startdateofweek, "MM/dd/yyyy", CultureInfo.InvariantCulture);

            //convert end date of the week
            string enddateofweek = sundayDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture); 
            DateTime Sunday= DateTime.ParseExact(enddateofweek, "MM/dd/yyyy", CultureInfo.InvariantCulture);            

            string Type = "Income";
            List<TBL_IncomeandExpenseDetails> incomeItem = await App.Database.GetItemsAsync(Type);
            List<Listviewmodel> Weeklist = new List<Listviewmodel>();
            List<TBL_IncomeandExpenseDetails> list = new List<TBL_IncomeandExpenseDetails>();
            for (int i = 0; i < incomeItem.Count; i++)
            {
                DateTime dteDate = Convert.ToDateTime(incomeItem[i].IncAndExp_date);
                // Both bounds are inclusive. A stored date that parses to midnight on the Sunday
                // is kept, but one with a later time on that Sunday is not.
                if (Monday <= dteDate && dteDate <= Sunday)
                {
                    
                    TBL_IncomeandExpenseDetails entry = new TBL_IncomeandExpenseDetails();
                    entry.IncAndExprecorded_date = incomeItem[i].IncAndExprecorded_date;
                    entry.IncAndExp_amount = incomeItem[i].IncAndExp_amount;
                    entry.IncAndExp_categoryid = incomeItem[i].IncAndExp_categoryid;
                    entry.IncAndExp_date = incomeItem[i].IncAndExp_date;
                    entry.IncAndExp_id = incomeItem[i].IncAndExp_id;
                    entry.IncAndExp_type = incomeItem[i].IncAndExp_type;
                    list.Add(entry);
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                Fulltotal += list[i].IncAndExp_amount;
            }
            Amountlbl.Text = Fulltotal.ToString();

            // As in the month filter, each entry here already lies within the week, so the
            // repeated range check never drops a row.
            for (int i = 0; i < list.Count; i++)
            {
                DateTime dteDate = Convert.ToDateTime(list[i].IncAndExp_date);
                if (Monday <= dteDate && dteDate <= Sunday)
                {
                    int id = list[i].IncAndExp_categoryid;

                    foreach (TBL_category Item in await App.Database.getCategoryItemsAsync())
                    {
                        if (Item.category_id == id)
                        {
                            Listviewmodel inc = new Listviewmodel();

                            string categoryname = Item.category_name.First().ToString().ToUpper() + Item.category_name.Substring(1);
                            inc.date = list[i].IncAndExp_date;
                            inc.amount = list[i].IncAndExp_amount;
                            inc.categoryname = categoryname;


                            // The first row in the week carries the whole week's total, and each
                            // later row subtracts the amounts of the rows before it.
                            if (i == 0)
                            {
                                inc.total = Fulltotal;
                            }
                            else
                            {
                                subtotal += list[i - 1].IncAndExp_amount;
                                inc.total = Fulltotal - subtotal;
                            }
                            Weeklist.Add(inc);
                        }
                    }
                }
            }

            IncomeList.ItemsSource = Weeklist; //list box items
        }

        private async void DayClicked(object sender, EventArgs e)
        {
            double Fulltotal = 0;
            double subtotal = 0;

            DateTime dateTime = DateTime.Now;
            // The invariant round trip turns the current moment into today at midnight.
            string tempdate = (dateTime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
            DateTime todaydate1 = DateTime.ParseExact(tempdate, "MM/dd/yyyy", CultureInfo.InvariantCulture);

            string Type = "Income";
            List<TBL_IncomeandExpenseDetails> incomeItem = await App.Database.GetItemsAsync(Type);            
            List<Listviewmodel> Daylist = new List<Listviewmodel>();
            List<TBL_IncomeandExpenseDetails> list = new List<TBL_IncomeandExpenseDetails>();

            for (int i = 0; i < incomeItem.Count; i++)
            {
                // Exact equality keeps only records whose stored date parses to midnight today. A
                // stored value that includes a time of day will not match.
                if ((Convert.ToDateTime(incomeItem[i].IncAndExp_date)) == todaydate1)
                {
                    TBL_IncomeandExpenseDetails entry = new TBL_IncomeandExpenseDetails();
                    entry.IncAndExprecorded_date = incomeItem[i].IncAndExprecorded_date;
                    entry.IncAndExp_amount = incomeItem[i].IncAndExp_amount;
                    entry.IncAndExp_categoryid = incomeItem[i].IncAndExp_categoryid;
                    entry.IncAndExp_date = incomeItem[i].IncAndExp_date;
                    entry.IncAndExp_id = incomeItem[i].IncAndExp_id;
                    entry.IncAndExp_type = incomeItem[i].IncAndExp_type;
                    list.Add(entry);
                }
            }

            // The date test repeats the filter above, so the loop adds up every entry in list.
            for (int i = 0; i < list.Count; i++)
            {
                if ((Convert.ToDateTime(list[i].IncAndExp_date)) == todaydate1)
                {
                    Fulltotal += list[i].IncAndExp_amount;
                }
            }
            Amountlbl.Text = Fulltotal.ToString();

            for (int i = 0; i < list.Count; i++)
            {
                if ((Convert.ToDateTime(list[i].IncAndExp_date)) == todaydate1)
                {
                    int id = list[i].IncAndExp_categoryid;

                    foreach (TBL_category Item in await App.Database.getCategoryItemsAsync())
                    {
                        if (Item.category_id == id)
                        {
                            Listviewmodel inc = new Listviewmodel();

                            string categoryname = Item.category_name.First().ToString().ToUpper() + Item.category_name.Substring(1);
                            inc.date = list[i].IncAndExp_date;
                            inc.amount = list[i].IncAndExp_amount;
                            inc.categoryname = categoryname;


                            // Rows are numbered within the day's list, so the first of today's
                            // records shows the day's total.
                            if (i == 0)
                            {
                                inc.total = Fulltotal;
                            }
                            else
                            {
                                subtotal += list[i - 1].IncAndExp_amount;
                                inc.total = Fulltotal - subtotal;
                            }
                            Daylist.Add(inc);
                        }
                    }
                }

            }
            IncomeList.ItemsSource = Daylist; //list box items
        }
        /// <summary>
        /// Restores the unfiltered view by rebuilding it from the database rather than reusing an
        /// earlier result.
        /// </summary>
        private async void AllClicked(object sender, EventArgs e)
        {
            incomelist();

        }
        private async void refreshClicked(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// refreshData is not awaited, so OnAppearing returns before any data is loaded.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            refreshData();
        }

        /// <summary>
        /// Because incomelist is async void, the call returns at its first await on the database.
        /// EndRefresh, which stops the list's refresh indicator, is therefore reached before the
        /// new items are set.
        /// </summary>
        public async Task refreshData()
        {
            incomelist();
            IncomeList.EndRefresh();
        }

        /// <summary>
        /// Hides the list and shows the Emptylist label. Amountlbl keeps whatever text it already
        /// has.
        /// </summary>
        void ShowEmptyList(bool IsToShow)
        {
            IncomeList.IsVisible = false;
            Emptylist.IsVisible = true;
        }
    }
}
