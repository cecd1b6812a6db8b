using System;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 数字量IO控制器
    /// </summary>
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class DigitalIOController : IPNode
    {
    }
}
