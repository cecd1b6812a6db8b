namespace CYLETOR.Ants.App.Model {
    using System;

    #region Delegate declarations
    /// <summary>
    /// 以渠道移除事件委托为代表为类“ChannelRemovedEventArgs”并描述如下。
    /// </summary>
    /// <param name="sender">
    /// 类型: <see cref="System.Object"/>
    /// 用于发送事件的对象。
    /// </param>
    /// <param name="args">
    /// 类型: <see cref="CYLETOR.Ants.App.Model.ChannelRemovedEventArgs"/>
    /// 一个类型为“ChannelRemovedEventArgs”包含事件数据的对象。
    /// </param>
    public delegate void AllChannelRemovedEventHandler(object sender, ChannelRemovedEventArgs args);
    /// <summary>
    /// 以异常处理委托为代表为类“CommunicationExceptionEventArgs”并描述如下。
    /// </summary>
    /// <param name="sender">
    /// 类型: <see cref="System.Object"/>
    /// 用于发送事件的对象。
    /// </param>
    /// <param name="args">
    /// 类型: <see cref="CYLETOR.Ants.App.Model.CommunicationExceptionEventArgs"/>
    /// 一个类型为“CommunicationExceptionEventArgs”包含事件数据的对象。
    /// </param>
    public delegate void CommunicationFailEventHandler(object sender, CommunicationExceptionEventArgs args);
    /// <summary>
    /// 以获取参数回调为代表声明类型，并描述如下。
    /// </summary>
    public delegate object[] GetParamsCallback();
    /// <summary>
    /// 套接字委托类型表示方法类型。
    /// </summary>
    /// <param name="SocketID">
    /// 类型: <see cref="System.String"/>
    /// 一个指定标识类型“String”的参数。
    /// </param>
    /// <param name="ErrorMessage">
    /// 类型: <see cref="System.String"/>
    /// 一个类型为指定错误信息“String”的参数。
    /// </param>
    public delegate void AsySocketClosedEventHandler(string SocketID, string ErrorMessage);
    /// <summary>
    /// 套接字事件委托类型表示方法类型。
    /// </summary>
    /// <param name="SenderID">
    /// 类型: <see cref="System.String"/>
    /// 一个指定发送者的ID类型“String”的参数。
    /// </param>
    /// <param name="EventMessage">
    /// 类型: <see cref="System.String"/>
    /// 一个类型为指定信息“String”的参数。
    /// </param>
    public delegate void AsySocketEventHandler(string SenderID, string EventMessage);
    /// <summary>
    /// 套接字委托类型表示方法类型。
    /// </summary>
    /// <param name="AcceptedSocket">
    /// 类型: <see cref="CYLETOR.Ants.App.Model.AsySocket"/>
    /// 一个指定的AsySocket类型的参数。
    /// </param>
    public delegate void AcceptEventHandler(AsySocket AcceptedSocket);
    /// <summary>
    /// 的String数据委托类型表示方法类型。
    /// </summary>
    /// <param name="AccepterID">
    /// 类型: <see cref="System.String"/>
    /// 一个指定发送者的ID类型“String”的参数。
    /// </param>
    /// <param name="AcceptData">
    /// 类型: <see cref="System.String"/>
    /// 一个类型为指定的数据的字符串“String”的参数。
    /// </param>
    public delegate void StringDataAcceptHandler(string AccepterID, string AcceptData);
    /// <summary>
    /// 的流数据委托类型表示方法类型。
    /// </summary>
    /// <param name="AccepterID">
    /// 类型: <see cref="System.String"/>
    /// 一个指定发送者的ID类型“String”的参数。
    /// </param>
    /// <param name="AcceptData">
    /// 类型: 字节数组。
    /// 一个类型为指定的数据的字节数组参数。
    /// </param>
    public delegate void StreamDataAcceptHandler(string AccepterID, byte[] AcceptData);
    #endregion
}
