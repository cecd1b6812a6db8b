/*
 * Treats a defence zone status as two independent bit flags. One flag is disalarmed versus alarm
 * and the other is in testing versus not in testing. ApplyStatus sets or clears the bit that a
 * requested status names. CancelStatus does the opposite operation on the same bit. InStatus
 * decodes the bits back into a yes or no for a given status. Normal is the value 0, with both bits
 * clear.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    // 此处全部int型强制转换为int型 因DefenceZone要把int型强制装换为DefenceZoneStatus
    internal static class DefenceZoneStatusHelper
    {
        /// <summary>
        /// Bit 0 (value 1) is set for Disalarm and clear for Alarm. Bit 1 (value 2) is set for
        /// InTesting and clear for NotInTesting.
        /// </summary>
        private const int DisalarmBit = 0;
        private const int TestingBit = 1;

        public static DefenceZoneStatus ApplyStatus(DefenceZoneStatus current, DefenceZoneStatus status)
        {
            switch (status)
            {
                case DefenceZoneStatus.Normal:
                    // Normal wipes both bits whatever the current value is, so applying it also
                    // ends testing.
                    return (DefenceZoneStatus)0;
                case DefenceZoneStatus.Alarm:
                    // Clears only bit 0 and keeps the testing bit. For example, current 3 & ~1
                    // gives 2, which is still in testing.
                    return current & unchecked((DefenceZoneStatus)(~(1 << DisalarmBit)));
                case DefenceZoneStatus.Disalarm:
                    return current | (DefenceZoneStatus)(1 << DisalarmBit);
                case DefenceZoneStatus.NotInTesting:
                    return current & unchecked((DefenceZoneStatus)(~(1 << TestingBit)));
                case DefenceZoneStatus.InTesting:
                    return current | (DefenceZoneStatus)(1 << TestingBit);
                default:
                    return current;
            }
        }

        public static DefenceZoneStatus CancelStatus(DefenceZoneStatus current, DefenceZoneStatus status)
        {
            switch (status)
            {
                case DefenceZoneStatus.Normal:
                    // Cancelling Normal changes nothing. Each other case undoes the matching
                    // ApplyStatus: for example, cancelling Alarm sets bit 0 and so gives Disalarm.
                    return current;
                case DefenceZoneStatus.Alarm:
                    return current | (DefenceZoneStatus)(1 << DisalarmBit);
                case DefenceZoneStatus.Disalarm:
                    return current & unchecked((DefenceZoneStatus)(~(1 << DisalarmBit)));
                case DefenceZoneStatus.NotInTesting:
                    return current | (DefenceZoneStatus)(1 << TestingBit);
                case DefenceZoneStatus.InTesting:
                    return current & unchecked((DefenceZoneStatus)(~(1 << TestingBit)));
                default:
                    return current;
            }
        }

        public static bool InStatus(DefenceZoneStatus current, DefenceZoneStatus status)
        {
            bool isNormal = true;
            bool isDisalarm = ((current & (DefenceZoneStatus)(1 << DisalarmBit)) != 0);
            bool isTesting = ((current & (DefenceZoneStatus)(1 << TestingBit)) != 0);

            // Normal requires both bits to be clear. For example, current 2 gives Alarm true but
            // Normal false, because the zone is in testing.
            if (isDisalarm || isTesting)
                isNormal = false;

            switch (status)
            {
                case DefenceZoneStatus.Normal:
                    return isNormal;
                case DefenceZoneStatus.Alarm:
                    return !isDisalarm;
                case DefenceZoneStatus.Disalarm:
                    return isDisalarm;
                case DefenceZoneStatus.InTesting:
                    return isTesting;
                case DefenceZoneStatus.NotInTesting:
                    return !isTesting;
                default:
                    // Any status not listed reports false.
                    return false;
            }
        }
    }
}
