using System.Text.RegularExpressions;
using Braranex.SDK.CommonsUtils;

namespace Braranex.SDK.Validators
{
    /// <summary>
    /// 
    /// </summary>
    public static class Commons
    {
        /// <summary>
        /// Valida una stringa passata come argomento affinchè sia nel formato "A@B.C"
        /// </summary>
        /// <param name="value">email as string value</param>
        public static bool IsValidEmailAddress(string value){
            
            if (value.IsEmpty())
                return false;
            
            return Regex.IsMatch(value, 
                @"^[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@" +
                @"(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?$",
                RegexOptions.IgnoreCase);
        }
    }
}
