/*
 * Holds one drawer row's title, which also picks the screen opened.
 */
namespace MoneyManagement
{
    public class MasterPageList
    {
        public string Title { get; set; }
    }

}
