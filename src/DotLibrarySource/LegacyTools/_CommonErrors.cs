/*
 * Declares an exception type with only a parameterless constructor and no data of its own.
 */
using System;

namespace Braranex.Aves.RemoteTasks.LegacyTools
{
    public class LegacyToolInputFileNotFoundException: Exception
    {
        public LegacyToolInputFileNotFoundException()
        {
        }
    }
}
