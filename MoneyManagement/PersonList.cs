using System.Collections.Generic;

namespace MoneyManagement
{
    /// <summary>
    /// A group of settings rows under its Heading.
    /// </summary>
    public class PersonList : List<Settinglist>
    {
        public string Heading { get; set; }
    }
}
