/*
 * Loads the income entries, pairs each with its category name and keeps a running income total,
 * then shows each amount as a red label in a green scroll view. Afterwards it sums the expense
 * amounts and fills the summary labels with the current month, total income and income minus
 * expenses. The whole view is rebuilt on construction and on every appearance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MoneyManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverallPage : ContentPage
    {
        public OverallPage()
        {
            InitializeComponent();

            // incomelist is async void, so neither caller waits for it; the constructor and
            // OnAppearing each start a separate load that rebuilds the page by itself.
            incomelist();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            incomelist();
        }

        public async void incomelist()
        {
            double total = 0;
            string incomestring = "Income";
            List<TBL_IncomeandExpenseDetails> incomeList = await App.Database.GetItemsAsync(incomestring);

            var incomelistview = new List<Listviewmodel>();
            foreach (var entry in incomeList)
            {

                List<int> categorytbl = new List<int>();
                int id = entry.IncAndExp_categoryid;
                // The category table is fetched again for every income entry.
                List<TBL_category> catListData = await App.Database.getCategoryItemsAsync();

                foreach (TBL_category category in catListData)
                {
                    categorytbl.Add(category.category_id);

                    // The list holds only ids seen since the last match, so this is true exactly
                    // when category is the entry's category. An entry with no matching category is
                    // skipped and not added to the total.
                    if (categorytbl.Contains(id))
                    {

                        total = total + entry.IncAndExp_amount;

                        Listviewmodel obj = new Listviewmodel();
                        obj.date = entry.IncAndExp_date;
                        obj.amount = entry.IncAndExp_amount;
                        obj.categoryname = category.category_name;

                        // This is the running total so far, not the final total: amounts 100 then
                        // 50 give entries with totals 100 and 150.
                        obj.total = total;

                        categorytbl.Clear();


                        incomelistview.Add(obj);

                    }

                }


            }

            // The scroll view wraps this stack, and each amount becomes its own nested stack
            // inside lstdisplay.
            var dynamicContent = new StackLayout { Padding = new Thickness(20) };
             var mainScrollView = new ScrollView { Padding = new Thickness(20), WidthRequest=30,HeightRequest=400, BackgroundColor = Color.Green, Orientation = ScrollOrientation.Vertical, Content = dynamicContent };

            List<StackLayout> lstincome = new List<StackLayout>();

            foreach (var income in incomelistview)
            {
                var nestedContentView = new StackLayout { Spacing=0 };
                nestedContentView.Children.Add(new Label { Text = income.amount.ToString(), Font = Font.SystemFontOfSize(30), BackgroundColor = Color.Red });
               lstincome.Add(nestedContentView);

            }

            var lstdisplay = new StackLayout();

            foreach (var lst in lstincome  )
            {
                lstdisplay.Children.Add(lst);
            }

            dynamicContent.Children.Add(lstdisplay);
            // The list replaces the one shown before, below the summary frame.
            incomeview.Content = mainScrollView;

            double expensetotal = 0;
            // Expenses are summed straight from the database, apart from the category matching
            // used for income.
            foreach (var expense in await App.Database.GetItemsAsync("Expense"))
            {
                expensetotal += expense.IncAndExp_amount;
            }
            Monthlbl.Text = DateTime.Now.ToString("MMM");
            Incomelbl.Text = total.ToString();
            // With 150 income and 40 in expenses, the balance label shows 110.
            balancelbl.Text = (total - expensetotal).ToString();

        }
    }
}
