/*
 * Keeps a single process-wide record of how the client sees the network, holding one status per
 * server role. Change compares a report from the client against that record device by device. It
 * copies across only the entries that differ, then raises StatusChanged once if anything changed.
 * Dispose drops the shared instance, so the next access to CurrentInstance starts over with a
 * fresh status record.
 */
using System;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Service.Model
{
    public class NetworkStatusManagement:IDisposable
    {
        /// <summary>
        /// The constructor is private, so instances come only from CurrentInstance.
        /// </summary>
        private NetworkStatusManagement()
        {
            currentStatus = new NetworkViewFromClient();
        }
        private NetworkViewFromClient currentStatus;
        private static NetworkStatusManagement instance;
        private static readonly object instanceLock = new object();
        public static NetworkStatusManagement CurrentInstance
        {
            get
            {
                // The lock makes the check and the creation one step, so callers arriving at the
                // same time on first use all get the same instance.
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new NetworkStatusManagement();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Change writes into this object's fields and never replaces the object itself.
        /// </summary>
        public NetworkViewFromClient CurrentStatus
        {
            get
            {
                return currentStatus;
            }
        }

        /// <summary>
        /// 根据client提供的网络状态与当前状态进行比较，如果地址或状态变化，则替换当前状态，反之则不变化
        /// </summary>
        public void Change(NetworkViewFromClient status)
        {
            // Compares all five device roles.
            Change(status, 
                NetworkViewFromClient.VideoServerDeviceName,
                NetworkViewFromClient.AppDatabaseServerDeviceName, 
                NetworkViewFromClient.AppDataProviderDeviceName,
                NetworkViewFromClient.AppServerDeviceName,
                NetworkViewFromClient.CoreServerDeviceName);
        }

        /// <summary>
        /// Device names that are not recognised are ignored. A name listed twice is compared again
        /// with no further effect. The event fires at most once per call, however many devices
        /// changed.
        /// </summary>
        public void Change(NetworkViewFromClient status, params string[] devices)
        {
            bool isChanged = false;
            foreach (string item in devices)
            {
                switch (item)
                {
                    case NetworkViewFromClient.AppServerDeviceName:
                        if (currentStatus.AppServer != status.AppServer)
                        {
                            isChanged = true;
                            currentStatus.AppServer = status.AppServer;
                        }
                        break;
                    case NetworkViewFromClient.AppDatabaseServerDeviceName:
                        // Only the status value decides whether a change happened. For the
                        // database and video servers the error type is copied only together with a
                        // differing status, so a new error type with an unchanged status is not
                        // taken over.
                        if (currentStatus.AppDatabaseServer != status.AppDatabaseServer)
                        {
                            isChanged = true;
                            currentStatus.AppDatabaseServerErrorType=status.AppDatabaseServerErrorType;
                            currentStatus.AppDatabaseServer = status.AppDatabaseServer;
                        }
                        break;
                    case NetworkViewFromClient.AppDataProviderDeviceName:
                        if (currentStatus.AppDataProvider != status.AppDataProvider)
                        {
                            isChanged = true;
                            currentStatus.AppDataProvider = status.AppDataProvider;
                        }
                        break;
                    case NetworkViewFromClient.CoreServerDeviceName:
                        if (currentStatus.CoreServer != status.CoreServer)
                        {
                            isChanged = true;
                            currentStatus.CoreServer = status.CoreServer;
                        }
                        break;
                    case NetworkViewFromClient.VideoServerDeviceName:
                        if (currentStatus.VideoServer != status.VideoServer)
                        {
                            isChanged = true;
                            currentStatus.VideoServerErrorType = status.VideoServerErrorType;
                            currentStatus.VideoServer = status.VideoServer;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Handlers run synchronously on the thread that called Change, after all listed
            // devices have been updated.
            if (isChanged)
            {
                DebugHelper.Write("网络状态变化");
                FireStatusChangedEvent();
            }
        }

        public event EventHandler StatusChanged;

        private void FireStatusChangedEvent()
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, EventArgs.Empty);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Clears only the static reference. The next CurrentInstance call builds a new instance
        /// with a new status, and handlers attached to the old instance are not carried over.
        /// </summary>
        public void Dispose()
        {
            instance = null;
        }

        #endregion
    }
}
