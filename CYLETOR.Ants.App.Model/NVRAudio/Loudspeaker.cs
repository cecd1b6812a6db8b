/*
 * Describes one loudspeaker by its network address and, for electric speakers, the power switch
 * that drives it.
 */
using System.Net;

namespace CYLETOR.Ants.App.Model.NVRAudio
{
    /// <summary>
    /// 喇叭信息
    /// </summary>
    public class Loudspeaker
    {
        /// <summary>
        /// IP 地址
        /// </summary>
        public IPAddress IPAddr
        {
            get;
            set;
        }

        /// <summary>
        /// 电喇叭开关
        /// </summary>
        public PowerSwitch PowerSwitch
        {
            get;
            set;
        }

        /// <summary>
        /// 是否是电动喇叭
        /// </summary>
        public bool IsElectric
        {
            get
            {
                // A speaker counts as electric exactly when a PowerSwitch is attached, so setting
                // PowerSwitch to null makes it non-electric.
                return this.PowerSwitch != null;
            }
        }
    }
}
