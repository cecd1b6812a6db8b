/*
 * Contract for a network I/O device whose ports can be switched and checked by Port object, number
 * or name, with explicit connect and disconnect calls.
 */
namespace CYLETOR.Ants.App.Model.NetIO
{
    public interface INetIO
    {
        /// <summary>
        /// 开/关某个端口
        /// </summary>
        /// <param name="ports"></param>
        /// <returns></returns>
        Port[] Open(params Port[] ports);
        /// <summary>
        /// The int and string overloads return values of the same type they take, while CheckPort
        /// always returns Port objects.
        /// </summary>
        int[] Open(params int[] ports);
        string[] Open(params string[] ports);

        Port[] Close(params Port[] ports);
        int[] Close(params int[] ports);
        string[] Close(params string[] ports);

        /// <summary>
        /// 获取某个端口的开/关状态
        /// </summary>
        /// <param name="ports"></param>
        /// <returns></returns>
        Port[] CheckPort(params Port[] ports);
        Port[] CheckPort(params int[] ports);
        Port[] CheckPort(params string[] ports);

        bool Connect();
        bool Disconnect();
        bool IsConnected
        {
            get;
        }
    }
}
