/*
 * Treats a DeviceStatus value as three flag bits (bit 0 unknown, bit 1 malfunction, bit 2
 * disabled) rather than as one enum member. ApplyStatus sets or clears the bit a status names,
 * CancelStatus does the opposite, and InStatus reads the bits back. Example: from 0, applying
 * Abnormal gives 2, then Disable gives 6; InStatus(6, Disable) is true and InStatus(6, Normal)
 * false.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    internal static class DeviceStatusHelper
    {
        /// <summary>
        /// Bit positions within the combined value, not enum values; bit 0 set marks the device as
        /// unknown.
        /// </summary>
        private const int KnownBit = 0;
        private const int MulFunctionBit = 1;
        private const int DisarmBit = 2;

        /// <summary>
        /// Normal and Enable clear their bit, while Unknown, Abnormal and Disable set it; any other
        /// status, including combined values, returns current unchanged.
        /// </summary>
        public static DeviceStatus ApplyStatus(DeviceStatus current, DeviceStatus status)
        {
            switch (status)
            {
                case DeviceStatus.Unknown:
                    return (current | (DeviceStatus)(1 << KnownBit));

                case DeviceStatus.Normal:
                    return (current & ~(DeviceStatus)(1 << MulFunctionBit));

                case DeviceStatus.Abnormal:
                    return (current | (DeviceStatus)(1 << MulFunctionBit));

                case DeviceStatus.Enable:
                    return (current & ~(DeviceStatus)(1 << DisarmBit));

                case DeviceStatus.Disable:
                    return (current | (DeviceStatus)(1 << DisarmBit));
            }
            return current;
        }

        /// <summary>
        /// Exact inverse of ApplyStatus for each listed status, so cancelling Normal sets the
        /// malfunction bit and cancelling Disable clears the disabled bit.
        /// </summary>
        public static DeviceStatus CancelStatus(DeviceStatus current, DeviceStatus status)
        {
            switch (status)
            {
                case DeviceStatus.Unknown:
                    return (current & ~(DeviceStatus)(1 << KnownBit));

                case DeviceStatus.Normal:
                    return (current | (DeviceStatus)(1 << MulFunctionBit));

                case DeviceStatus.Abnormal:
                    return (current & ~(DeviceStatus)(1 << MulFunctionBit));

                case DeviceStatus.Enable:
                    return (current | (DeviceStatus)(1 << DisarmBit));

                case DeviceStatus.Disable:
                    return (current & ~(DeviceStatus)(1 << DisarmBit));
            }
            return current;
        }

        public static bool InStatus(DeviceStatus current, DeviceStatus status)
        {
            bool isUnknown = (current & (DeviceStatus)(1 << KnownBit)) != 0;
            bool isMalfunction = (current & (DeviceStatus)(1 << MulFunctionBit)) != 0;
            // Malfunction outranks unknown: for current 3 both bits are set, yet InStatus(3,
            // Unknown) is false and InStatus(3, Abnormal) true.
            if (isMalfunction)
            {
                isUnknown = false;
            }
            switch (status)
            {
                case DeviceStatus.Unknown:
                    return isUnknown;

                case DeviceStatus.Normal:
                    return !isUnknown && !isMalfunction;

                case DeviceStatus.Abnormal:
                    return isMalfunction;

                case DeviceStatus.Enable:
                    return ((current & (DeviceStatus)(1 << DisarmBit)) == 0);

                case DeviceStatus.Disable:
                    return ((current & (DeviceStatus)(1 << DisarmBit)) != 0);
            }
            // Unlisted statuses are never reported as held.
            return false;
        }
    }
}
