using System;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 编码器解码器设备类型
    /// </summary>
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class AudioVideoCodec : IPNode
    {
    }
}
