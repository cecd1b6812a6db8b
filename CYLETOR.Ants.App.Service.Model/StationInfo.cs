/*
 * Describes a station by host name and by its IPv4 and IPv6 addresses. GetLocalStationInfo fills
 * one for this machine by resolving the host name through DNS once per address family. IsMe
 * matches a station by title, and IPsString renders the IPv4 list for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContractAttribute()]
    public class StationInfo
    {
        public const char IP_SPLITTER_CHAR = ';';//IP串联分隔符
        /// <summary>
        /// 系统中的节点ID，可以是父级的或者自身节点的值
        /// </summary>
        [DataMemberAttribute()]
        public Guid NodeId { get; set; }
        /// <summary>
        /// 建筑物物理位置名称
        /// </summary>
        [DataMemberAttribute()]
        public string Title { get; set; }

        /// <summary>
        /// 建筑物内部的服务器IP地址
        /// </summary>
        [DataMemberAttribute()]
        public IPAddress[] StationIPs { get; set; }

        [DataMemberAttribute()]
        public IPAddress[] StationIPsV6 { get; set; }

        /// <summary>
        /// 以;连接起来的字符对象
        /// </summary>
        /// <remarks>参考该类的IP_SPLITTER_CHAR</remarks>
        public string IPsString
        {
            // Only the IPv4 array is rendered. When DataTypeHelper.IsListNullOrEmpty reports it
            // missing, the fixed text 未知 is returned; otherwise each address text is joined with
            // IP_SPLITTER_CHAR, so two addresses give "a;b".
            get
            {
                if (CYLETOR.Ants.App.Helper.DataTypeHelper.IsListNullOrEmpty(this.StationIPs))
                {
                    return "未知";
                }
                else
                {
                    return String.Join(IP_SPLITTER_CHAR.ToString(), CYLETOR.Ants.App.Helper.DataTypeHelper.IPAddressToString(this.StationIPs));
                }
            }
        }

        public bool IsMe(String title)
        {
            // When either side is null or empty, plain equality decides, so null matches only null
            // and empty matches only empty. Otherwise both titles are lower-cased, so "Host-A"
            // matches "host-a".
            if (String.IsNullOrEmpty(title) || String.IsNullOrEmpty(Title))
            {
                return this.Title == title;
            }
            else
            {
                return title.ToLower() == this.Title.ToLower();
            }
        }

        //获取本地计算机站点信息
        public static StationInfo GetLocalStationInfo()
        {
            // NodeId is left at Guid.Empty here.
            return new StationInfo()
            {
                StationIPs = GetStationIPs(AddressFamily.InterNetwork),
                StationIPsV6 = GetStationIPs(AddressFamily.InterNetworkV6),
                Title = Dns.GetHostName()
            };
        }
        protected static IPAddress[] GetStationIPs(AddressFamily addressFamily)
        {
            // DNS failures propagate to the caller, and a family with no addresses yields an empty
            // array rather than null.
            IPAddress[] addressArray = Dns.GetHostAddresses(Dns.GetHostName());
            List<IPAddress> addressList = new List<IPAddress>();
            foreach (IPAddress item in addressArray)
            {
                if (item.AddressFamily == addressFamily)
                {
                    addressList.Add(item);
                }
            }

            return addressList.ToArray();
        }



    }
}
