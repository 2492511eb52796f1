/*
 * Keeps one SQLite connection over the entry, category and user tables. It gives the pages
 * filtered reads plus one save per table, each returning a task the caller awaits. The constructor
 * creates the tables before anything else can query them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;

namespace MoneyManagement
{
    /// <summary>
    /// The app's tables, with the queries the pages call. Saving inserts a row whose key is 0 and
    /// updates the row with that key otherwise.
    /// </summary>
    public class MoneyDatabase
    {
        readonly SQLiteAsyncConnection database;

        public MoneyDatabase(string dbPath)
        {
            database = new SQLiteAsyncConnection(dbPath);
            // Wait blocks until the tables exist, so no query issued after construction can reach
            // a missing table.
            database.CreateTablesAsync<TBL_IncomeandExpenseDetails, TBL_category, TBL_user>().Wait();
        }

        public Task<List<TBL_IncomeandExpenseDetails>> GetItemsAsync(string type)
        {
            // Rows come in id order, which is saving order rather than date: an entry dated the
            // 1st but saved after today's lists after it.
            return database.Table<TBL_IncomeandExpenseDetails>().Where(i => i.IncAndExp_type == type).OrderBy(i => i.IncAndExp_id).ToListAsync();
        }

        public Task<List<TBL_category>> getCategoryItemsAsync()
        {
            return database.Table<TBL_category>().ToListAsync();
        }

        public Task<List<TBL_category>> GetcategorylistAsync(string type)
        {
            return database.Table<TBL_category>().Where(c => c.category_type == type).ToListAsync();
        }

        public Task<TBL_category> GetidAsync(string name)
        {
            // Null when no category has this name; with repeated names, the first row returned is
            // given.
            return database.Table<TBL_category>().Where(c => c.category_name == name).FirstOrDefaultAsync();
        }

        public Task<TBL_user> GetpasswordAsync()
        {
            return database.Table<TBL_user>().FirstOrDefaultAsync();
        }

        public Task<int> SaveItemAsync(TBL_IncomeandExpenseDetails item)
        {
            return item.IncAndExp_id != 0 ? database.UpdateAsync(item) : database.InsertAsync(item);
        }

        public Task<int> SaveItemAsync(TBL_category item)
        {
            return item.category_id != 0 ? database.UpdateAsync(item) : database.InsertAsync(item);
        }

        public Task<int> SaveItemAsync(TBL_user item)
        {
            return item.login_id != 0 ? database.UpdateAsync(item) : database.InsertAsync(item);
        }
    }
}
