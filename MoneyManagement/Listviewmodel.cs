namespace MoneyManagement
{
    /// <summary>
    /// One row of the income and expense lists.
    /// </summary>
    public class Listviewmodel
    {
        public string date { get; set; }
        public double amount { get; set; }
        public string categoryname { get; set; }
        public double total { get; set; }
    }
}
