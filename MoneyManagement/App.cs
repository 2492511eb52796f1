using System;
using System.IO;
using Xamarin.Forms;

namespace MoneyManagement
{
    /// <summary>
    /// The application the phone host creates; its main page is the drawer.
    /// </summary>
    public class App : Application
    {
        static MoneyDatabase database;

        /// <summary>
        /// One store for the whole app, a SQLite file in the app's local data folder, opened on
        /// first use.
        /// </summary>
        public static MoneyDatabase Database
        {
            get
            {
                if (database == null)
                {
                    string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    database = new MoneyDatabase(Path.Combine(folder, "MoneyManagement.db3"));
                }
                return database;
            }
        }

        public App()
        {
            MainPage = new MenuMasterDetailsPage();
        }
    }
}
