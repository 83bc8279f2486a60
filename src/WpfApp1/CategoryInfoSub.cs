/*
 * Holds a string name and a string value, with no behaviour of its own.
 */
using System.Security.Cryptography;

namespace WpfApp1
{
    public class CategoryInfoSub
    {
        public string Name
        {
            get;
            set;
        }
        public string Value
        {
            get;
            set;
        }
    }
}
