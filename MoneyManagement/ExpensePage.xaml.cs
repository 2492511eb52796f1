/*
 * Shows the stored expense records as a list with a running total, either for all records or only
 * for those of the current day, week or month. Each view loads every record of type "Expense" from
 * App.Database, filters it by date, sums the amounts into Amountlbl, then joins each record to its
 * category by id to build Listviewmodel rows for Expenselist. The unfiltered view runs from the
 * constructor, from OnAppearing through refreshData, and from the All button. The Month, Week and
 * Day handlers change only the list's ItemsSource and the label text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MoneyManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpensePage : ContentPage
    {
        /// <summary>
        /// Loads the list once here, and OnAppearing loads it again when the page is first shown.
        /// </summary>
        public ExpensePage()
        {
            InitializeComponent();
           ExpenseList();
            
        }
         /// <summary>
         /// Builds the unfiltered view. Each row's total is the grand total minus the amounts of
         /// all earlier records, so it shows what remains from that row onward. For example,
         /// amounts 10, 20 and 5 give a grand total of 35 and row totals of 35, 25 and 5.
         /// </summary>
         public async void ExpenseList()
         {
             var type = "Expense";
             // The order of the records returned here sets the row order, and so the running
             // totals.
             var list = await App.Database.GetItemsAsync(type);
             double Fulltotal = 0;
             double subtotal = 0;
            List<Listviewmodel> expenselist = new List<Listviewmodel>();
            foreach (TBL_IncomeandExpenseDetails i in list)
            {
                // The grand total sums every expense record, including any whose category id finds
                // no match and so adds no row.
                Fulltotal += i.IncAndExp_amount;
            }
            // Uses the default double formatting of the current culture, with no currency format.
            Amountlbl.Text = Fulltotal.ToString();
            for (int j = 0; j < list.Count; j++)
               {
                int ipk = list[j].IncAndExp_categoryid;
                // The category table is fetched again for every record, and each category whose id
                // matches adds its own row.
                foreach (var k in await App.Database.getCategoryItemsAsync())
                {
                    if (k.category_id == ipk)
                    {
                        Listviewmodel listview = new Listviewmodel();
                        // Upper-cases only the first letter, so "food" shows as "Food". An empty
                        // name makes First() throw.
                        string categoryname = k.category_name.First().ToString().ToUpper() + k.category_name.Substring(1);
                        listview.date = list[j].IncAndExp_date;
                        listview.amount = list[j].IncAndExp_amount;
                        // The first row carries the full total. Each later row adds the previous
                        // record's amount to the subtotal and shows what is left.
                        if(j == 0)
                        {
                            listview.total  = Fulltotal;
                        }
                        else
                        {
                            subtotal += list[j - 1].IncAndExp_amount;
                            listview.total = Fulltotal - subtotal;
                        }
                        listview.categoryname = categoryname;
                        expenselist.Add(listview);
                    }
                }
            }
                   // With no rows, the empty-state element replaces the list, and the previous
                   // ItemsSource is left in place.
                   if(expenselist.Count!=0)
                {
                  Emptylist.IsVisible = false;
                  Expenselist.ItemsSource = expenselist;
                  amountlbl.IsVisible = true;
                  Amountlbl.IsVisible = true;
                  Expenselist.IsVisible = true;

                }
                else
                {
                    ShowEmptyList(true);
                }
            
         }
        /// <summary>
        /// Swaps the list for the empty-state element and leaves the amount labels as they were.
        /// </summary>
        private void ShowEmptyList(bool IsToShow)
        {
            Expenselist.IsVisible = false;
            Emptylist.IsVisible = true;
           
        }
        /// <summary>
        /// Opens the entry page in expense mode, passing the save button text and record type to
        /// its constructor. When that page is popped, OnAppearing reloads the full list.
        /// </summary>
        void Handle_FabClicked(object sender, EventArgs e)
        {
            var btntext = "Save Expense";
            var type = "Expense";
            Navigation.PushAsync(new IncomeandExpensePage(btntext, type));
        }
        /// <summary>
        /// Keeps only records in the current calendar month. It compares both dates formatted as
        /// full month name plus year, so the day and time of day are ignored.
        /// </summary>
        async void MonthClicked(object sender, EventArgs e)
        {
            var currentDate = DateTime.Now;
            var currentdate = currentDate.ToString("MMMM yyyy");
            var type = "Expense";
            double Fulltotal = 0;
            double subtotal = 0;
            var list = await App.Database.GetItemsAsync(type);
            List<Listviewmodel> Monthlist = new List<Listviewmodel>();
            List<TBL_IncomeandExpenseDetails> monthlist = new List<TBL_IncomeandExpenseDetails>();
            for (int f = 0; f < list.Count; f++)
            {
                // Convert.ToDateTime parses with the current culture and throws if a stored date
                // string does not parse.
                var expenseDate = Convert.ToDateTime(list[f].IncAndExp_date);
                var month = expenseDate.ToString("MMMM yyyy");
                if (currentdate == month)
                {
                    // The filtered list holds new objects with the six fields copied over, not the
                    // records returned by the query.
                    TBL_IncomeandExpenseDetails entry = new TBL_IncomeandExpenseDetails(); 
                    entry.IncAndExprecorded_date = list[f].IncAndExprecorded_date;
                    entry.IncAndExp_amount = list[f].IncAndExp_amount;
                    entry.IncAndExp_categoryid = list[f].IncAndExp_categoryid;
                    entry.IncAndExp_date = list[f].IncAndExp_date;
                    entry.IncAndExp_id = list[f].IncAndExp_id;
                    entry.IncAndExp_type = list[f].IncAndExp_type;
                    monthlist.Add(entry);

                }
            }
            // Sums only this month's records, so the label shows the month's total.
            for (int h = 0; h < monthlist.Count; h++)
            {
                var expenseDate = Convert.ToDateTime(monthlist[h].IncAndExp_date);
                var month = expenseDate.ToString("MMMM yyyy");
                if (currentdate == month)
                {
                    Fulltotal += monthlist[h].IncAndExp_amount;
                }
            }
            Amountlbl.Text = Fulltotal.ToString();
            
            // Builds rows the same way as ExpenseList, with index 0 referring to the first record
            // of the month, so the running totals cover this month only.
            for (int i = 0;i < monthlist.Count;i++)
            {
                var expenseDate = Convert.ToDateTime(monthlist[i].IncAndExp_date);
                var month = expenseDate.ToString("MMMM yyyy");
                if (currentdate == month)
                {
                    int pk = monthlist[i].IncAndExp_categoryid;
                    foreach (var j in await App.Database.getCategoryItemsAsync())
                    {
                        if (j.category_id == pk)
                        {
                            Listviewmodel listview = new Listviewmodel();
                            string categoryname = j.category_name.First().ToString().ToUpper() + j.category_name.Substring(1);
                            listview.date = monthlist[i].IncAndExp_date;
                            listview.amount = monthlist[i].IncAndExp_amount;
                            listview.categoryname = categoryname;
                            if (i == 0)
                            {
                                listview.total = Fulltotal;
                            }
                            else
                            {
                                subtotal += monthlist[i - 1].IncAndExp_amount;
                                listview.total = Fulltotal - subtotal;
                            }
                            Monthlist.Add(listview);
                        }
                    }
                }
            }
            // Only the list's source changes. The empty-state element and the label visibility
            // stay as the last full load left them, so a month with no records shows an empty
            // list.
            Expenselist.ItemsSource = Monthlist;
        }
        /// <summary>
        /// Covers Monday through Sunday of the current week. The range is cut at the first of the
        /// month when the week began in the previous month.
        /// </summary>
        async void WeekClicked(object sender, EventArgs e)
        {
            double Fulltotal = 0;
            double subtotal = 0;
            var currentDate = DateTime.Now;
            // Counts the days since Monday, kept in 0 to 6 by adding 7 before the modulo. On
            // Thursday, (4 - 1 + 7) % 7 = 3. On Sunday, (0 - 1 + 7) % 7 = 6, so Sunday belongs to
            // the week that started six days earlier.
            int diff = (7 + (currentDate.DayOfWeek - DayOfWeek.Monday)) % 7;
            var startingDate = currentDate.AddDays(-diff);
            DateTime endingDate;
            int day = 0;
            // If that Monday falls in the previous month, the range starts on the 1st of the
            // current month instead, taking the year and month from currentDate.
            if (startingDate.Month != currentDate.Month)
            {
                startingDate = new DateTime(currentDate.Year, currentDate.Month, 1);
            }

            var startday = startingDate.DayOfWeek.ToString().ToLower();
            // Sets day to the number of days from the start to the following Sunday, so endingDate
            // is the Sunday of this week. A Monday start adds 6, and a start moved to a Wednesday
            // adds 4.
            switch (startday)
            {
                case "sunday":
                    day = 0;
                    break;
                case "monday":
                    day = 6;
                    break;
                case "tuesday":
                    day = 5;
                    break;
                case "wednesday":
                    day = 4;
                    break;
                case "thursday":
                    day = 3;
                    break;
                case "friday":
                    day = 2;
                    break;
                case "saturday":
                    day = 1;
                    break;
                default:
                    break;
            }
            endingDate = startingDate.AddDays(day);
            // Formatting to "MM/dd/yyyy" and parsing back with the invariant culture drops the
            // time of day, so dt1 and dt2 are midnight of the first and last day.
            var fd = startingDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            DateTime dt1 = DateTime.ParseExact(fd, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            var ld = endingDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            DateTime dt2 = DateTime.ParseExact(ld, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            var type = "Expense";
            var list = await App.Database.GetItemsAsync(type);
            List<Listviewmodel> Weeklist = new List<Listviewmodel>();
            List<TBL_IncomeandExpenseDetails> weeklist = new List<TBL_IncomeandExpenseDetails>();
            for (int f = 0; f < list.Count; f++)
              {
                var expenseDate = Convert.ToDateTime(list[f].IncAndExp_date);
                 // Both bounds are inclusive, but dt2 is midnight, so a record on the Sunday
                 // matches only if its parsed date carries no later time.
                 if (dt1 <= expenseDate && expenseDate <= dt2)
                  {
                      TBL_IncomeandExpenseDetails entry = new TBL_IncomeandExpenseDetails();
                      entry.IncAndExprecorded_date = list[f].IncAndExprecorded_date;
                      entry.IncAndExp_amount = list[f].IncAndExp_amount;
                      entry.IncAndExp_categoryid = list[f].IncAndExp_categoryid;
                      entry.IncAndExp_date = list[f].IncAndExp_date;
                      entry.IncAndExp_id = list[f].IncAndExp_id;
                      entry.IncAndExp_type = list[f].IncAndExp_type;
                      weeklist.Add(entry);
                  }
              }
            // Sums the week's records into the label before the rows are built, because every
            // row's total is derived from this sum.
            for(int h =0;h< weeklist.Count;h++)
              {
                  var expenseDate = Convert.ToDateTime(weeklist[h].IncAndExp_date);
                  if (dt1 <= expenseDate && expenseDate <= dt2)
                  {
                      Fulltotal += weeklist[h].IncAndExp_amount;
                  }
              }
            Amountlbl.Text = Fulltotal.ToString();
            // Row totals run over this week's records only, with index 0 being the first record in
            // the week.
            for (int i = 0; i < weeklist.Count; i++)
            {
                var expenseDate = Convert.ToDateTime(weeklist[i].IncAndExp_date);
                if (dt1 <= expenseDate && expenseDate <= dt2)
                {
                    int pk = weeklist[i].IncAndExp_categoryid;
                    foreach (var m in await App.Database.getCategoryItemsAsync())
                    {
                        if (m.category_id == pk)
                        {
                            Listviewmodel listview = new Listviewmodel();
                            string categoryname = m.category_name.First().ToString().ToUpper() + m.category_name.Substring(1);
                            listview.date = weeklist[i].IncAndExp_date;
                            listview.amount = weeklist[i].IncAndExp_amount;
                            listview.categoryname = categoryname;
                            if (i == 0)
                            {
                                listview.total = Fulltotal;
                            }
                            else
                            {
                                subtotal += weeklist[i - 1].IncAndExp_amount;
                                listview.total = Fulltotal - subtotal;
                            }
                            Weeklist.Add(listview);
                        }
                    }
                }
            }
            // As with the month view, only the source changes, and an empty week shows an empty
            // list.
            Expenselist.ItemsSource = Weeklist;
        }
        /// <summary>
        /// Shows only the records dated today.
        /// </summary>
        async void DayClicked(object sender, EventArgs e)
        {
            double Fulltotal = 0;
            double subtotal = 0;
            var currentDate = DateTime.Now;
            var todate = currentDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // Sets todaydate1 to midnight today. The equality test below matches only records
            // whose parsed date is exactly that, so a stored time of day keeps a record out.
            DateTime todaydate1 = DateTime.ParseExact(todate, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            var type = "Expense";
            var list = await App.Database.GetItemsAsync(type);
            List<Listviewmodel> Daylist = new List<Listviewmodel>();
            List<TBL_IncomeandExpenseDetails> daylist = new List<TBL_IncomeandExpenseDetails>();
            for (int f = 0; f < list.Count; f++)
            {
                var expenseDate = Convert.ToDateTime(list[f].IncAndExp_date);
                if (todaydate1 == expenseDate)
                {
                    TBL_IncomeandExpenseDetails entry = new TBL_IncomeandExpenseDetails();
                    entry.IncAndExprecorded_date = list[f].IncAndExprecorded_date;
                    entry.IncAndExp_amount = list[f].IncAndExp_amount;
                    entry.IncAndExp_categoryid = list[f].IncAndExp_categoryid;
                    entry.IncAndExp_date = list[f].IncAndExp_date;
                    entry.IncAndExp_id = list[f].IncAndExp_id;
                    entry.IncAndExp_type = list[f].IncAndExp_type;
                    daylist.Add(entry);
                }
            }
            for( int h = 0; h < daylist.Count; h++)
            {
                var expenseDate = Convert.ToDateTime(daylist[h].IncAndExp_date);
                if (todaydate1 == expenseDate)
                {
                    Fulltotal += daylist[h].IncAndExp_amount;
                }
            }
            // Shows today's total before the rows are built from the same records.
            Amountlbl.Text = Fulltotal.ToString();
            for (int i = 0; i < daylist.Count; i++)
            {
                var expenseDate = Convert.ToDateTime(daylist[i].IncAndExp_date);
                if (todaydate1 == expenseDate)
                {
                    int pk = daylist[i].IncAndExp_categoryid;
                    foreach (var j in await App.Database.getCategoryItemsAsync())
                    {
                        if (j.category_id == pk)
                        {
                            Listviewmodel listview = new Listviewmodel();
                            string categoryname = j.category_name.First().ToString().ToUpper() + j.category_name.Substring(1);
                            listview.date = daylist[i].IncAndExp_date;
                            listview.amount = daylist[i].IncAndExp_amount;
                            listview.categoryname = categoryname;
                            if (i == 0)
                            {
                                listview.total = Fulltotal;
                            }
                            else
                            {
                                subtotal += daylist[i - 1].IncAndExp_amount;
                                listview.total = Fulltotal - subtotal;
                            }
                            Daylist.Add(listview);
                        }
                    }
                }
            }
            // Replaces only the list's source, as in the week and month views.
            Expenselist.ItemsSource = Daylist;
        }
        /// <summary>
        /// Reloads the unfiltered list, which restores the full total and the empty-state handling.
        /// </summary>
        async void AllClicked(object sender, EventArgs e)
        {
            ExpenseList();
        }
        /// <summary>
        /// Runs each time the page is shown, including after returning from the entry page, so
        /// newly saved records appear.
        /// </summary>
        protected override void OnAppearing()
        {
            // Call refresh method
            base.OnAppearing();
            // The returned task is not awaited, so OnAppearing finishes before the reload does.
            refreshData();
        }

        public async Task refreshData()
        {
            // ExpenseList is async void, so it returns at its first await. EndRefresh therefore
            // runs right away, and the list fills in later when the query completes.
            Expenselist.BeginRefresh();
            ExpenseList();
            Expenselist.EndRefresh();
        }
    }
}
