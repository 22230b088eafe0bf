using System;

namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Collezioen di metodi per gestioni numeriche
    /// </summary>
    public static class MathUtils
    {

        /// <summary>
        /// Esegue il tronco di un valore decimale verso il basso
        /// </summary>
        /// <param name="value">Valore da troncare</param>
        public static decimal TruncateDecimal(decimal value, int precision)
        {
            if (precision == 0) {
                return decimal.Truncate(value);
            }

            decimal step = (decimal)Math.Pow(10, precision);
            decimal tmp = decimal.Truncate(step * value);
            return tmp / step;
        }

        /// <summary>
        /// Calcola il valore di arrotondamento in eccesso rifacendosi al valore intero
        /// </summary>
        /// <param name="value">Valore da arrotondare</param>
        /// <param name="decimals">Numero di decimali a cui si deve arrotondare</param>
        public static double RoundUp(double value, int decimals)
        {
            double scale = Math.Pow(10, Convert.ToDouble(decimals));
            double tmp = System.Math.Ceiling(value * scale);

            return tmp / scale;
        }

        /// <summary>
        /// Calcola il valore di arrotondamento in eccesso rifacendosi al valore intero
        /// </summary>
        /// <param name="value">Valore da arrotondare</param>
        /// <param name="decimals">Numero di decimali a cui si deve arrotondare</param>
        public static decimal RoundUp(decimal value, int decimals)
        {
            decimal scale = Convert.ToDecimal(Math.Pow(10, Convert.ToDouble(decimals)));
            decimal tmp = Math.Ceiling(value * scale);

            return tmp / scale;
        }
    }
}
