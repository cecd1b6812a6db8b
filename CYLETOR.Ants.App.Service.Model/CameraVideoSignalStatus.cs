namespace CYLETOR.Ants.App.Service.Model
{
    public enum CameraVideoSignalStatus
    {
        Unknown = -1,
        /// <summary>
        /// 无视频信号
        /// </summary>
        NoVideoSignal = 0,
        /// <summary>
        /// 彩色视频信号
        /// </summary>
        ColorVideoSignal = 1,
        /// <summary>
        /// 黑白视频信号
        /// </summary>
        BlackAndWhiteVideoSignal = 2
    }
}
