// Stand-in for the device's native plug-in (language, country and native calls such as rating or vibrating):
// settings come from the environment, calls are printed.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Device
{
    /// <summary>
    /// Stand-in for the device's native plug-in. Not FenvilorLib and not Unity API.
    /// </summary>
    public static class NativeDevice
    {
        #region Settings
        /// <summary>
        /// The device language: environment variable PHONICS_LANGUAGE, else "en".
        /// </summary>
        public static string Language = Environment.GetEnvironmentVariable("PHONICS_LANGUAGE") ?? "en";

        /// <summary>
        /// The device country: environment variable PHONICS_COUNTRY, else "US".
        /// </summary>
        public static string Country = Environment.GetEnvironmentVariable("PHONICS_COUNTRY") ?? "US";
        #endregion

        #region Calls
        /// <summary>
        /// Prints "native CALL ARG1 ARG2" (arguments in the invariant culture).
        /// </summary>
        public static void Call(string call, params object[] args)
        {
            var line = "native " + call;
            if (args.Length > 0)
            {
                line += " " + String.Join(" ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)));
            }
            EngineStub.Print(line);
        }
        #endregion
    }
}
