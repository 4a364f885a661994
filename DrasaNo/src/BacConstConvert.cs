using System;

namespace DrasaNo
{
    public class BacConstConvert
    {
        /// <summary>
        /// Maps a one-letter media code; input and output codes share INOUT, timer and counter
        /// share TIMERCOUNTER, and anything else, including null, gives NULL.
        /// </summary>
        public static PcdMediaType PcdMediaTypeFromString(String value)
        {
            switch (value)
            {
                case "R":
                    return PcdMediaType.REGISTER;
                case "F":
                    return PcdMediaType.FLAG;
                case "I":
                case "O":
                    return PcdMediaType.INOUT;
                case "T":
                case "C":
                    return PcdMediaType.TIMERCOUNTER;
                default:
                    return PcdMediaType.NULL;
            }
        }
    }
}
