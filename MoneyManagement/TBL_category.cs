using SQLite;

namespace MoneyManagement
{
    /// <summary>
    /// A category of entries; category_type is "Income" or "Expense".
    /// </summary>
    public class TBL_category
    {
        [PrimaryKey, AutoIncrement]
        public int category_id { get; set; }
        public string category_name { get; set; }
        public string category_type { get; set; }
        public string categoryrecorded_date { get; set; }
    }
}
