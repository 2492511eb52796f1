/*
 * Checks the PIN lock. SetPin reaches Security through the Settings page, turns the lock on with
 * 1234 and returns, after which the Security row opens a login page. A wrong PIN falls back to
 * Settings with an alert, a PIN under four digits is refused, and with the lock off the row opens
 * Security directly.
 */
using System.Linq;
using Xunit;

namespace MoneyManagement.Tests
{
    public class SecurityTests
    {
        static readonly string[] SetPin = { "menu", "tap Security", "tap Security", "toggle Enableswitch", "type Passwordentry 1234", "tap Save", "back", "tap Security" };

        [Fact]
        public void PinIsAskedForOnceSetAndOnlyTheRightOneOpensTheSecurityPage()
        {
            var screens = Phone.Run(SetPin.Concat(new[] { "tap 9", "tap 9", "tap 9", "tap 9", "tap Arrow.png",
                "tap Security", "tap 5", "tap clear.png", "tap 1", "tap 2", "tap 3", "tap 4", "tap Arrow.png" }).ToArray());

            Assert.StartsWith("Settings ==", screens[2]);
            Assert.Contains("Enableswitch: off\nPassword\nPasswordentry (disabled): ", screens[3]);
            Assert.Contains("Passwordentry: 1234\n[Updated!]", screens[6]);
            Assert.StartsWith("LoginPage ==", screens[8]);
            Assert.Contains("password1\npassword2\npassword3\npassword4\n", screens[12]);
            // Four wrong digits and the arrow close the login page and leave Settings showing with
            // the alert.
            Assert.Equal("Settings ==\ntoolbar: settings.png\n# Private\n- Security | >\nALERT Login Failed: Failed", screens[13]);
            Assert.Contains("Passwordbox\npassword1\n", screens[15]);
            // After clear.png the digit boxes are gone: a button follows Passwordbox straight
            // away.
            Assert.Contains("Passwordbox\n[", screens[16]);
            // The right PIN opens Security with the lock on, but the saved PIN is not shown back
            // in the entry.
            Assert.Equal("Security ==\nEnable\nEnableswitch: on\nPassword\nPasswordentry: \n[Save]", screens[21]);
        }

        [Fact]
        public void PasswordShorterThanFourIsRefused()
        {
            var screens = Phone.Run("menu", "tap Settings", "tap Security", "toggle Enableswitch", "type Passwordentry 123", "tap Save");

            Assert.EndsWith("[Save]\nALERT Alert: password not null and must be 4 digits", screens[6]);
        }

        [Fact]
        public void PasswordTurnedOffOpensTheSecurityPageWithoutLogin()
        {
            var screens = Phone.Run(SetPin.Concat(new[] { "tap 1", "tap 2", "tap 3", "tap 4", "tap Arrow.png",
                "toggle Enableswitch", "tap Save", "back", "tap Security" }).ToArray());

            Assert.Contains("[Updated!]", screens[15]);
            Assert.StartsWith("Security ==\nEnable\nEnableswitch: off\n", screens[17]);
        }
    }
}
