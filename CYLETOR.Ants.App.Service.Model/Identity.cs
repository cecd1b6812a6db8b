/*
 * Holds one operator's login session as passed between client and server: the user, the stations
 * involved, the session id, the subscribed services and the alarm count. The user object is
 * created on demand through InitUser, so reading User never gives null. Equality and hashing go
 * through the user, so two identities for the same user are treated as the same. AlarmCountCompare
 * sorts identities by their pending alarm count. CloneSimple makes a pared-down copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContract]
    [Serializable]
    public class Identity
    {
        private DateTime loginTime;
        /// <summary>
        /// Client登录时存入，Server根据此识别登录用户
        /// </summary>
        private User user;
        /// <summary>
        /// Client登录时存入，Server根据此识别请求是否来自账户
        /// </summary>
        private int servicesSubscribed;
        private StationInfo monitorServerInfo;
        private StationInfo clientStationInfo;
        private string sessionId;


        private Guid id;
        private bool isLogout = false;
        private StationInfo dataProviderServerInfo;
        private StationInfo databaseServerInfo;
        private StationInfo coreServerInfo;
        private int alarmCount;
        private bool isReady;

        /// <summary>
        /// With forceNew the existing user is replaced by a blank one. Otherwise a user is created
        /// only when none has been set.
        /// </summary>
        public void InitUser(bool forceNew)
        {
            if (user == null || forceNew)
            {
                user = new User();
            }
        }

        [DataMember()]
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }
        [DataMember()]
        public User User
        {
            get
            {
                // Reading User changes state: if no user was set, a blank one is stored and
                // returned.
                InitUser(false);
                return user;
            }
            set
            {
                user = value;
            }
        }

        /// <summary>
        /// Carries no [DataMember], so the logout flag is not sent under data-contract
        /// serialization and keeps its local value on each side.
        /// </summary>
        public bool IsLogout
        {
            get { return isLogout; }
            set { isLogout = value; }
        }

        [DataMember()]
        public StationInfo ClientStationInfo
        {
            get
            {
                return clientStationInfo;
            }
            set
            {
                clientStationInfo = value;
            }
        }
        [DataMember()]
        public DateTime LoginTime
        {
            get
            {
                return loginTime;
            }
            set
            {
                loginTime = value;
            }
        }
        [DataMember()]
        public StationInfo MonitorServerInfo
        {
            get
            {
                return monitorServerInfo;
            }
            set
            {
                monitorServerInfo = value;
            }
        }
        [DataMember()]
        public StationInfo DataProviderServerInfo
        {
            get { return dataProviderServerInfo; }
            set { dataProviderServerInfo = value; }
        }
        [DataMember()]
        public StationInfo DatabaseServerInfo
        {
            get { return databaseServerInfo; }
            set { databaseServerInfo = value; }
        }
        [DataMember()]
        public StationInfo CoreServerInfo
        {
            get { return coreServerInfo; }
            set { coreServerInfo = value; }
        }
        [DataMember()]
        public int ServicesSubscribed
        {
            get
            {
                return servicesSubscribed;
            }
            set
            {
                servicesSubscribed = value;
            }
        }
        [DataMember()]
        public string SessionId
        {
            get
            {
                return sessionId;
            }
            set
            {
                sessionId = value;
            }
        }
        [DataMember()]
        public int AlarmCount
        {
            get { return alarmCount; }
            set { alarmCount = value; }
        }

        public bool MonitorPaused
        {
            // The getter reads the field directly so that checking does not create a user, and
            // with no user the monitor counts as paused. The setter creates a user first so the
            // flag has somewhere to be stored.
            get { if (user == null)return true; return User.MonitorPaused; }
            set { InitUser(false); User.MonitorPaused = value; }
        }
        /// <summary>
        /// 判断当前操作员是否已经完成登录过程，对应着“操作员就绪”工具栏菜单的“ture”状态。
        /// 仅仅客户端使用
        /// </summary>
        [DataMember()]
        public bool IsReady { get { return isReady; } set { isReady = value; } }

        public override bool Equals(object obj)
        {
            // Compares by user, using User.Equals. Reading tmp.User can create a blank user on the
            // other identity. Two identities that never had a user set compare equal, because
            // their blank users both have an empty login name.
            Identity tmp = obj as Identity;
            if (tmp == null)
                return false;
            else if (User != null)
                return User.Equals(tmp.User);
            else
                return tmp.User == null;
        }

        public override int GetHashCode()
        {
            // The hash comes from the user so that it agrees with Equals, which also compares by
            // user.
            if (User == null)
                return base.GetHashCode();
            else
                return User.GetHashCode();
        }

        /// <summary>
        /// 仅用于客户端
        /// </summary>
        public Identity CloneSimple()
        {
            // Copies only Id, IsReady, AlarmCount and a user holding just its id and login name.
            // Station info, session id, login time and subscriptions are left at their defaults.
            return new Identity()
            {
                Id = this.Id,
                IsReady = IsReady,
                AlarmCount = this.AlarmCount,
                User = this.User.CloneSimple()
            };
        }
    }
    /// <summary>
    /// Orders identities by AlarmCount in ascending order, with nulls first. For example, counts 5,
    /// null and 2 sort as null, 2, 5.
    /// </summary>
    public class AlarmCountCompare : IComparer<Identity>
    {

        public int Compare(Identity x, Identity y)
        {
            if (x == null && y == null)
                return 0;
            else if (x == null)
                return -1;
            else if (y == null)
                return 1;
            return x.AlarmCount.CompareTo(y.AlarmCount);
        }
    }
}
