using System.Collections;

namespace Utility.CommonLib
{
    // ------------------------------------------------------
    //
    // Values shared by the Generator's steps, by name
    //
    public class CommonLib
    {
        private Hashtable hash = new Hashtable();

        public void SHash(string key, string value)
        {
            hash[key] = value;
        }

        public string GHash(string key)
        {
            if (hash.ContainsKey(key)) return (string)hash[key];
            return "";
        }
    }
}
