/*
 * Describes one output of a network power controller: a product type string, the controller's IP
 * address and an IO channel number. All three are set only through the constructor and have
 * private setters, so other classes cannot change an instance after it is created. The values are
 * stored as passed, and a null address or any channel number is kept unchanged.
 */
using System.Net;

namespace CYLETOR.Ants.App.Model.NVRAudio
{
    /// <summary>
    /// 供电控制电源类
    /// </summary>
    public class PowerSwitch
    {
        private string productType;
        /// <summary>
        /// 设备类器件类型
        /// </summary>
        public string ProductType
        {
            get { return productType; }
            private set { productType = value; }
        }
        IPAddress _ip;
        /// <summary>
        /// 电源IP
        /// </summary>
        public IPAddress IPAddr
        {
            get { return _ip; }
            private set { _ip = value; }
        }

        private int ioNumber;
        /// <summary>
        /// 电源通道号
        /// </summary>
        public int IONumber
        {
            get { return ioNumber; }
            private set { ioNumber = value; }
        }

        /// <summary>
        /// 创建供电控制电源类的实例
        /// </summary>
        /// <param name="productType">产品类型</param>
        /// <param name="ip">IP</param>
        /// <param name="ioNumber">IO通道</param>
        public PowerSwitch(string productType, IPAddress ip, int ioNumber)
        {
            this.ProductType = productType;
            this.IPAddr = ip;
            this.IONumber = ioNumber;

        }
    }
}
