using System;

namespace Braranex.SDK.AvesUtils
{
    /// <summary>
    /// Provides a set of static methods and properties for App AVES application specifics.
    /// </summary>
    public static class App
    {        
        /// <summary>
        /// Gets the string representing the version number in the format used in AVES terminal files.
        /// </summary>
        public static string GetAvesTerminalFormatVersion(System.Version value, bool insertDot)
        {
            if (value==null)
            {
                return null;
            }

            if (insertDot)
            {
                return String.Format("{0}.{1}.{2}", value.Major.ToString(), value.Minor.ToString(), value.Revision.ToString());
            }
            else
            {
                return String.Format("{0}{1}{2}", value.Major.ToString(), value.Minor.ToString(), value.Revision.ToString());
            }
        }        
    }
}
