namespace CYLETOR.Ants.App.Service.Model
{
    internal static class DeviceStatusHelper
    {
        private const int KnownBit = 0;
        private const int MulFunctionBit = 1;
        private const int DisarmBit = 2;

        public static DeviceStatus ApplyStatus(DeviceStatus current, DeviceStatus status)
        {
            switch (status)
            {
                case DeviceStatus.Unknown:
                    return (current | DeviceStatus.Unknown);

                case DeviceStatus.Normal:
                    return (current & ~DeviceStatus.Normal);

                case DeviceStatus.Abnormal:
                    return (current | DeviceStatus.Normal);

                case DeviceStatus.Enable:
                    return (current & ~DeviceStatus.Abnormal);

                case DeviceStatus.Disable:
                    return (current | DeviceStatus.Abnormal);
            }
            return current;
        }

        public static DeviceStatus CancelStatus(DeviceStatus current, DeviceStatus status)
        {
            switch (status)
            {
                case DeviceStatus.Unknown:
                    return (current & ~DeviceStatus.Unknown);

                case DeviceStatus.Normal:
                    return (current | DeviceStatus.Normal);

                case DeviceStatus.Abnormal:
                    return (current & ~DeviceStatus.Normal);

                case DeviceStatus.Enable:
                    return (current | DeviceStatus.Abnormal);

                case DeviceStatus.Disable:
                    return (current & ~DeviceStatus.Abnormal);
            }
            return current;
        }

        public static bool InStatus(DeviceStatus current, DeviceStatus status)
        {
            bool flag = (current & DeviceStatus.Unknown) != 0;
            bool flag2 = (current & DeviceStatus.Normal) != 0;
            if (flag2)
            {
                flag = false;
            }
            switch (status)
            {
                case DeviceStatus.Unknown:
                    return flag;

                case DeviceStatus.Normal:
                    if (!flag)
                    {
                        return !flag2;
                    }
                    return !flag;

                case DeviceStatus.Abnormal:
                    return flag2;

                case DeviceStatus.Enable:
                    return ((current & DeviceStatus.Abnormal) == 0);

                case DeviceStatus.Disable:
                    return ((current & DeviceStatus.Abnormal) != 0);
            }
            return false;
        }
    }
}
