/*
 * Checks the start: Home is the current one of three tabs, Income is empty with 'No data found!',
 * the drawer lists five rows, and picking Add Income again after going back still opens it.
 */
using Xunit;

namespace MoneyManagement.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOnTheDrawerOverTheThreeTabs()
        {
            var screens = Phone.Run("tap Income", "menu");

            Assert.StartsWith("Home ==\ntabs: [Home] Income Expenses\n", screens[0]);
            Assert.StartsWith("Income ==\ntabs: Home [Income] Expenses\n", screens[1]);
            Assert.Contains("No data found!", screens[1]);
            Assert.Equal("☰ ==\n- Home\n- Add Income\n- Add Expense\n- Security\n- Settings", screens[2]);
        }

        [Fact]
        public void DrawerRowOpensItsScreenWhenPickedAgain()
        {
            var screens = Phone.Run("menu", "tap Add Income", "tap Back", "menu", "tap Add Income");

            Assert.StartsWith("SaveIncome ==", screens[2]);
            Assert.StartsWith("SaveIncome ==", screens[5]);
        }
    }
}
