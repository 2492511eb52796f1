/*
 * Adds incomes of 100 and 50 and an expense of 30 through the drawer, then expects Home to show
 * the month's short name, balance 120 (150 − 30), income total 150 and each income amount.
 */
using System;
using Xunit;

namespace MoneyManagement.Tests
{
    public class OverallTests
    {
        [Fact]
        public void HomeTabShowsTheMonthIncomeBalanceAndIncomeAmounts()
        {
            var screens = Phone.Run("menu", "tap Add Income", "tap blackplus.png", "type categoryname Salary", "tap Done", "type amountentry 100", "tap Save",
                "menu", "tap Add Expense", "tap blackplus.png", "type categoryname Food", "tap Done", "type amountentry 30", "tap Save",
                "menu", "tap Add Income", "pick picker Salary", "type amountentry 50", "tap Save");

            string month = DateTime.Now.ToString("MMM");
            Assert.Equal("Home ==\ntabs: [Home] Income Expenses\nMonth\n" + month + "\nBalance\n120\nIncome\n150\n100\n50", screens[19]);
        }
    }
}
