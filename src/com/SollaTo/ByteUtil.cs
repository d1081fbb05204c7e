/*
 * Converts byte counts to and from storage units with binary multiples of 1024, formats counts as
 * readable strings, and compares amounts given in different units. Each comparison turns both
 * sides into bytes through UnitsToBytes and then compares the float results.
 */
namespace com.SollaTo
{
    using System;
    using UnityEngine;

    public static class ByteUtil
    {
        #region StorageUnit enum

        public enum StorageUnit
        {
            Bit,
            Byte,
            Kilobyte,
            Megabyte,
            Gigabyte,
            Terabyte,
            Petabyte,
            Exabyte
        }

        #endregion

        public const int Kilobyte = 1024;
        public const int Megabyte = 1048576;
        public const int Gigabyte = 1073741824;

        /// <summary>
        /// 1024 to the fourth power, 1099511627776, is beyond int range, so this and the larger
        /// units are long properties computed through Math.Pow as a double and cast back.
        /// </summary>
        public static long Terabyte
        {
            get { return (long) Math.Pow(Kilobyte, 4); }
        }

        public static long Petabyte
        {
            get { return (long) Math.Pow(Kilobyte, 5); }
        }

        public static long Exabyte
        {
            get { return (long) Math.Pow(Kilobyte, 6); }
        }

        /// <summary>
        /// Example with bytes 1536 and si false: unit is 1024, log(1536)/log(1024) is about 1.06 so
        /// exp is 1, the prefix becomes "Ki", and the result is "1.50 KiB".
        /// </summary>
        public static string HumanReadableByteCount(long bytes, bool si = false)
        {
            var unit = si ? 1000 : Kilobyte;
            // Counts below one unit, including every negative count, are returned as plain bytes
            // with no scaling.
            if (bytes < unit)
            {
                return bytes + " B";
            }
            var exp = (int) (Math.Log(bytes)/Math.Log(unit));
            // exp 1 picks the first letter, so the kilo prefix sits at index 0; the binary form
            // adds "i", as in "MiB".
            var pre = (si ? "kMGTPEZY" : "KMGTPEZY")[exp - 1] + (si ? string.Empty : "i");
            return string.Format("{0:N2} {1}B", bytes/Math.Pow(unit, exp), pre);
        }

        /// <summary>
        /// Divides by the unit size in float, so 1048576 bytes with Megabyte gives 1; Bit instead
        /// multiplies by 8 in long arithmetic before the float conversion.
        /// </summary>
        public static float BytesToUnits(long bytes, StorageUnit storageUnit)
        {
            switch (storageUnit)
            {
                case StorageUnit.Bit:
                    return bytes*8;
                case StorageUnit.Byte:
                    return bytes;
                case StorageUnit.Kilobyte:
                    return bytes/(float) Kilobyte;
                case StorageUnit.Megabyte:
                    return bytes/(float) Megabyte;
                case StorageUnit.Gigabyte:
                    return bytes/(float) Gigabyte;
                case StorageUnit.Terabyte:
                    return bytes/(float) Terabyte;
                case StorageUnit.Petabyte:
                    return bytes/(float) Petabyte;
                case StorageUnit.Exabyte:
                    return bytes/(float) Exabyte;
                default:
                    // Reached only for values outside the enum, such as a cast integer; the error
                    // is logged and 0 returned.
                    Debug.LogError("Unknown StorageUnit " + storageUnit);
                    return 0;
            }
        }

        public static float UnitsToBytes(long units, StorageUnit storageUnit)
        {
            // units is an integer, so this test holds only for zero.
            if (Math.Abs(units) < 0.00001)
            {
                return 0;
            }

            switch (storageUnit)
            {
                case StorageUnit.Bit:
                    // Bits divide by 8 in float, so 12 bits gives 1.5 bytes.
                    return units/8f;
                case StorageUnit.Byte:
                    return units;
                case StorageUnit.Kilobyte:
                    // The multiplication runs in long and the product is converted to float on
                    // return.
                    return (units*Kilobyte);
                case StorageUnit.Megabyte:
                    return (units*Megabyte);
                case StorageUnit.Gigabyte:
                    return (units*Gigabyte);
                case StorageUnit.Terabyte:
                    return (units*Terabyte);
                case StorageUnit.Petabyte:
                    return (units*Petabyte);
                case StorageUnit.Exabyte:
                    return (units*Exabyte);
                default:
                    Debug.LogError("Unknown StorageUnit " + storageUnit);
                    return 0;
            }
        }


        /// <summary>
        /// Example: 1 Kilobyte and 1024 Byte both become 1024 bytes, so this returns false and
        /// IsEqualThan returns true.
        /// </summary>
        public static bool IsGeatherThan(long a, StorageUnit aUnit, long b, StorageUnit bUnit)
        {
            var aMemory = UnitsToBytes(a, aUnit);
            var bMemory = UnitsToBytes(b, bUnit);

            return aMemory > bMemory;
        }

        public static bool IsLessThan(long a, StorageUnit aUnit, long b, StorageUnit bUnit)
        {
            var aMemory = UnitsToBytes(a, aUnit);
            var bMemory = UnitsToBytes(b, bUnit);

            return aMemory < bMemory;
        }

        public static bool IsEqualThan(long a, StorageUnit aUnit, long b, StorageUnit bUnit)
        {
            var aMemory = UnitsToBytes(a, aUnit);
            var bMemory = UnitsToBytes(b, bUnit);

            // Both byte amounts are truncated to long before comparing, so fractional bytes from
            // the Bit unit are dropped.
            return (long) aMemory == (long) bMemory;
        }
    }
}
