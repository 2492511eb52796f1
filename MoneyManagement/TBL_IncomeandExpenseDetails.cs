using SQLite;

namespace MoneyManagement
{
    /// <summary>
    /// One income or expense entry; IncAndExp_type is "Income" or "Expense".
    /// </summary>
    public class TBL_IncomeandExpenseDetails
    {
        [PrimaryKey, AutoIncrement]
        public int IncAndExp_id { get; set; }
        public double IncAndExp_amount { get; set; }
        public int IncAndExp_categoryid { get; set; }
        public string IncAndExp_date { get; set; }
        public string IncAndExprecorded_date { get; set; }
        public string IncAndExp_type { get; set; }
    }
}
