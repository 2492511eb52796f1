/*
 * Drives the app through the phone host and compares printed screens. Entries added from the
 * drawer or the floating button are listed with their totals, the Day, Week, Month and All filters
 * narrow both list and total, and bad form or popup input raises its alert. Index 0 of a result is
 * the start screen, index k the screen after the k-th command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace MoneyManagement.Tests
{
    public class IncomeAndExpenseTests
    {
        /// <summary>
        /// Expected list tab: title, tab bar with the current tab bracketed, the four filters,
        /// total label and value, one '- ' row per entry with cells joined by ' | ', then the
        /// floating button.
        /// </summary>
        static string Listed(string tab, string total, params string[] rows)
        {
            string label = tab == "Income" ? "Total Income:" : "Total Expenses:";
            var lines = new List<string> { tab + " ==", "tabs: Home " + (tab == "Income" ? "[Income] Expenses" : "Income [Expenses]"), "toolbar: All Day Week Month", label, total };
            lines.AddRange(rows.Select(row => "- " + row));
            lines.Add("[fabBtn]");
            return string.Join("\n", lines);
        }

        static string Shown(DateTime date, CultureInfo culture = null)
        {
            return date.ToString("MMMM d, yyyy", culture);
        }

        [Fact]
        public void IncomeAddedThroughTheDrawerIsListedWithItsTotal()
        {
            var screens = Phone.Run("menu", "tap Add Income", "tap blackplus.png", "type categoryname salary", "tap Done",
                "type amountentry 250", "pick datedentry 2024-03-05", "tap Save", "tap Income");

            // Typed as 'salary', the category stays so in the picker (screen 5) but is listed as
            // 'Salary'; Save returns to Home (screen 8).
            Assert.Contains("picker: salary (of salary)", screens[5]);
            Assert.StartsWith("Home ==", screens[8]);
            Assert.Equal(Listed("Income", "250", "250 | Salary | March 5, 2024"), screens[9]);
        }

        [Fact]
        public void ExpenseAddedThroughTheFloatingButtonIsListedWithItsTotal()
        {
            var screens = Phone.Run("tap Expenses", "tap fabBtn", "tap blackplus.png", "type categoryname Rent", "tap Done",
                "type amountentry 40", "tap Save");

            Assert.StartsWith("Save Expense ==", screens[2]);
            // With no date picked the entry gets today's date, and saving from the floating button
            // returns to the Expenses tab.
            Assert.Equal(Listed("Expenses", "40", "40 | Rent | " + Shown(DateTime.Today)), screens[7]);
        }

        [Theory]
        [InlineData("Income", null)]
        [InlineData("Expenses", null)]
        [InlineData("Income", "de-DE")]
        [InlineData("Expenses", "de-DE")]
        public void FiltersListTheirPeriodAndItsTotal(string tab, string cultureName)
        {
            CultureInfo culture = cultureName == null ? null : new CultureInfo(cultureName);
            DateTime today = DateTime.Today;
            DateTime yearEarlier = today.AddYears(-1);
            // Days back to this week's Monday: Wednesday gives (7 + 2) % 7 = 2, Sunday (7 − 1) % 7
            // = 6, so weeks run Monday to Sunday.
            DateTime monday = today.AddDays(-((7 + (today.DayOfWeek - DayOfWeek.Monday)) % 7));
            // True when the 1st is in this month but before Monday, e.g. Thursday the 14th with
            // Monday the 11th; only then does an entry on the 1st separate Month (120) from Week
            // (100).
            bool earlierThisMonth = monday.Month == today.Month && monday.Day > 1;
            DateTime first = new DateTime(today.Year, today.Month, 1);
            var commands = new List<string> { "tap " + tab, "tap fabBtn", "tap blackplus.png", "type categoryname Pay", "tap Done",
                "type amountentry 5", "pick datedentry " + yearEarlier.ToString("yyyy-MM-dd"), "tap Save", "tap Day",
                "tap fabBtn", "pick picker Pay", "type amountentry 100", "tap Save" };
            if (earlierThisMonth)
                commands.AddRange(new[] { "tap fabBtn", "pick picker Pay", "type amountentry 20", "pick datedentry " + first.ToString("yyyy-MM-dd"), "tap Save" });
            commands.AddRange(new[] { "tap Day", "tap Week", "tap Month", "tap All" });

            var screens = Phone.RunIn(cultureName, commands.ToArray());

            string old = "5 | Pay | " + Shown(yearEarlier, culture), now = "100 | Pay | " + Shown(today, culture), earlier = "20 | Pay | " + Shown(first, culture);
            Assert.Equal(Listed(tab, "5", old), screens[8]);
            // Day, tapped after the year-old entry is saved, shows total 0, no rows and no 'No
            // data found!' line.
            Assert.Equal(Listed(tab, "0"), screens[9]);
            int last = screens.Count - 1;
            Assert.Equal(Listed(tab, "100", now), screens[last - 3]);
            Assert.Equal(Listed(tab, "100", now), screens[last - 2]);
            Assert.Equal(earlierThisMonth ? Listed(tab, "120", now, earlier) : Listed(tab, "100", now), screens[last - 1]);
            // All lists the old entry, today's, then the 1st's: rows follow saving (id) order, not
            // date.
            Assert.Equal(earlierThisMonth ? Listed(tab, "125", old, now, earlier) : Listed(tab, "105", old, now), screens[last]);
        }

        [Fact]
        public void FormAndPopupAlertOnMissingOrWrongInput()
        {
            var screens = Phone.Run("menu", "tap Add Income", "tap blackplus.png", "type categoryname Salary", "tap Done", "tap Back",
                "menu", "tap Add Expense", "tap Save", "type amountentry 12", "tap Save",
                "tap blackplus.png", "type categoryname", "tap Done", "type categoryname 42", "tap Done", "type categoryname   ", "tap Done",
                "type categoryname SALARY", "tap Done", "tap Cancel", "tap blackplus.png", "type categoryname Food", "tap Done",
                "type amountentry 12.5", "tap Save", "type amountentry", "tap Save");

            Assert.StartsWith("Home ==", screens[6]);
            // Salary was added for income, so the expense picker offers nothing.
            Assert.Contains("picker:  (of )", screens[8]);
            Assert.EndsWith("ALERT Alert: Please enter amount and category  ", screens[9]);
            Assert.EndsWith("ALERT Alert: Please select category", screens[11]);
            Assert.EndsWith("ALERT Alert: category is null", screens[14]);
            Assert.EndsWith("ALERT Alert: Please enter valid one", screens[16]);
            Assert.EndsWith("ALERT Alert: Please enter valid one", screens[18]);
            // SALARY is refused though Salary is an income category, so the duplicate check
            // ignores case and spans both types.
            Assert.EndsWith("ALERT Alert: categorytype is already exist", screens[20]);
            Assert.DoesNotContain("[Done]", screens[21]);
            Assert.Contains("picker: Food (of Food)", screens[24]);
            Assert.EndsWith("ALERT Alert: Please enter valid amount", screens[26]);
            Assert.EndsWith("ALERT Alert: Please enter amount", screens[28]);
        }
    }
}
