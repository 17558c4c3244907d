/*
 * Builds a code of num characters, each chosen at random from the ten digits and twenty-six
 * uppercase letters. The random values come from a cryptographic random number generator.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace SystemBase
{
    /// <summary>
    /// ValidCode 的摘要描述
    /// </summary>
    public class ValidCode
    {
        public ValidCode()
        {
        }

        public static string GetValidCode(int num)
        {
            string[] strArray = new string[36] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

            string str = "";
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] buf = new byte[4];
                for (int i = 0; i < num; i++)
                {
                    rng.GetBytes(buf);
                    // Four random bytes form an unsigned integer, and the remainder after division
                    // by 36 picks the character. For example, 37 gives 1, which is "1". A num of
                    // zero or less returns an empty string.
                    str += strArray[BitConverter.ToUInt32(buf, 0) % (uint)strArray.Length];
                }
            }
            return str;
        }
    }
}
