namespace MoneyManagement
{
    /// <summary>
    /// One settings row; itemid picks what selecting it opens.
    /// </summary>
    public class Settinglist
    {
        public string Settingitem { get; set; }
        public int itemid { get; set; }
    }
}
