using SQLite;

namespace MoneyManagement
{
    /// <summary>
    /// The one login row: the PIN and whether security is "Enable" or "Disable".
    /// </summary>
    public class TBL_user
    {
        [PrimaryKey, AutoIncrement]
        public int login_id { get; set; }
        public string login_password { get; set; }
        public string login_Security { get; set; }
        public string Created_date { get; set; }
    }
}
