/*
 * Drives a native public-address audio library so that recorded WAV files or live microphone audio
 * can be sent to a chosen set of networked speakers, with optional network power switches turned
 * on and off around each session. Initialization loads the library and its device configuration,
 * then enumerates the devices into a static list of AudioDeviceInfo entries that are matched to
 * speakers by IP string. Callers first pick speakers into the current list. PlayRecord and
 * StartMIC then stop earlier output, select those speakers into the previous list, power them and
 * start output, while EndMIC and Stop power them down and unselect them. All lists and flags are
 * static, so every instance shares one device state, and Dispose on any instance resets it.
 */
using System;
using System.Configuration;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Net;
using CYLETOR.Ants.App.Helper;
using CYLETOR.Ants.App.Model.NetIO;

namespace CYLETOR.Ants.App.Model.NVRAudio
{
    /// <summary>
    /// Describes one audio device reported by the native library; its identity is the IP string
    /// alone, so a probe built from an address compares equal to the enumerated entry with the same
    /// IP.
    /// </summary>
    internal class AudioDeviceInfo
    {
        public string DeviceName;
        public string IP;
        public IntPtr DeviceHandle;
        /// <summary>
        /// Null means the device has no power switch. AddSpeaker overwrites this field on the
        /// shared list entry, so a switch set for one selection stays on that device for later
        /// sessions.
        /// </summary>
        public PowerSwitch PowerSwitch = null;

        public AudioDeviceInfo(string _devicename, string _ip, IntPtr _ptr)
        {
            DeviceName = _devicename;
            IP = _ip;
            DeviceHandle = _ptr;
        }
        /// <summary>
        /// Builds the device and its power switch together; if the switch IP text does not parse,
        /// the constructor throws instead of leaving PowerSwitch null.
        /// </summary>
        public AudioDeviceInfo(string _devicename, string _ip, IntPtr _ptr, string _switchType, string _switchIP,int _switchIO)
            : this(_devicename, _ip, _ptr)
        {
            IPAddress switchIP;
            if( IPAddress.TryParse( _switchIP,out switchIP ))
            {
                PowerSwitch = new PowerSwitch(_switchType, switchIP, _switchIO);
            }
            else
            {
                throw new ArgumentNullException("电源开关IP地址不正确:" + _switchIP);
            }
        }
        public override bool Equals(object obj)
        {
            if (!(obj is AudioDeviceInfo)) return false;

            return ((AudioDeviceInfo)obj).IP == this.IP;
        }

        /// <summary>
        /// The hash follows the IP so that it stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.IP.GetHashCode();
        }

        /// <summary>
        /// Creates a lookup probe with no name and a zero handle; AddSpeaker swaps it for the
        /// matching list entry before any native call uses a handle.
        /// </summary>
        public static AudioDeviceInfo FromIPAddress(IPAddress ipAddress)
        {
            return new AudioDeviceInfo(null, ipAddress.ToString(), IntPtr.Zero);
        }

        /// <summary>
        /// 检查是否有电源开关设置
        /// </summary>
        public bool HasPowerSwitch()
        {
            return !(PowerSwitch == null);
        }
        
    }

    /// <summary>
    /// Because the state is static, the parameterless constructor initializes only once until
    /// Dispose calls Free, while the configuration-array constructor re-initializes every time it
    /// runs.
    /// </summary>
    public class VerintAudio : IAudioPlayer, IDisposable
    {
         #region 变量

        //设备数量
        private static int AudioDeviceCount;
        //配置文件路径
        private static string ConfigurationUrl;
        //播放设备配置文件
        private string PlayerConfigurationUrl = string.Empty;
        //使用后删除喊话配置文件的开关
        private static bool DeletePalyerConfigFileAfterUse;
        //初始化
        private static bool init;          

        //设备列表
        private static List<AudioDeviceInfo> audioDeviceList;
        //选中设备列表
        private static List<AudioDeviceInfo> currentAudioPlayers;
        //上一次选中设备列表
        private static List<AudioDeviceInfo> previousAudioPlayers;

        #endregion

        #region 构造
        /// <summary>
        /// Reads the device capacity, the device configuration path and the delete-after-use flag
        /// from appSettings once per process; the configuration-array constructor later overwrites
        /// the first two.
        /// </summary>
        static VerintAudio()
        {
            AudioDeviceCount = DataTypeHelper.Convert<int>(System.Configuration.ConfigurationManager.AppSettings["AudioDeviceCount"]);
            ConfigurationUrl = System.Configuration.ConfigurationManager.AppSettings["AudioDeviceListFile"];
            DeletePalyerConfigFileAfterUse = DataTypeHelper.Convert<bool>(System.Configuration.ConfigurationManager.AppSettings["DeletePalyerConfigFileAfterUse"], true);

            // With init false, the next parameterless construction loads the native library.
            init = false;
        }  
          
        internal VerintAudio()
        {
            // Initialization runs only once. A failed Initialize still leaves init true, so later
            // instances do not retry until Free resets it.
            if (!init)
            {
                Initialize(); //非单例
            }
        }
        /// <summary>
        /// Expects at least three entries, in this order: device capacity, device configuration
        /// file and speaker configuration file. Fewer entries throw IndexOutOfRangeException.
        /// </summary>
        internal VerintAudio(string[] configs)
        {
            AudioDeviceCount = DataTypeHelper.Convert<int>(configs[0]);
            ConfigurationUrl = configs[1];
            PlayerConfigurationUrl = configs[2];

            // Re-initializes regardless of init and replaces the shared lists. On success the
            // speaker file is applied and then deleted by the finally block in AddSpeakerFromFile;
            // on failure the files are deleted here.
            if (Initialize())//初始化
            {
                //读取播放器配置文件，并生效
                AddSpeakerFromFile();
            }
            else
            {
                //删除可能已经生成的临时文件
                DeleteTempFiles(); 
            }
        }
       
        #endregion
        #region 对外方法
        //初始化 
        private static bool Initialize()
        {
            // Set before any step can fail, so init only records that initialization was
            // attempted, not that it succeeded.
            init = true;

            try
            {
                //声明列表
                audioDeviceList = new List<AudioDeviceInfo>();
                // Fresh lists drop any selection made before re-initialization; instances hold no
                // lists of their own, so every instance sees the new ones.
                currentAudioPlayers = new List<AudioDeviceInfo>();
                previousAudioPlayers = new List<AudioDeviceInfo>();

                //初始化动态链接库
                bool blnRes;
                // Failures to load the DLL itself, such as DllNotFoundException or a missing entry
                // point, surface here as exceptions and are reported as false.
                try
                {
                    blnRes = VerintSDK.VAPA_InitializeLibrary();
                }
                catch (Exception exInit)
                {
                    DebugHelper.Write(exInit, "加载音频动态连接库失败");
                    return false;                    
                }

                if (!blnRes)                
                {
                    DebugHelper.Write(new Exception("喊话用音频设备初始化失败:" + VerintSDK.VAPA_GetLastErrorString()));//报告错误
                    return false;
                }

                //加载配置文件
                ConfigurationUrl =  FileHelper.GetFullPath(ConfigurationUrl);
                DebugHelper.Write(ConfigurationUrl);
                // The library reads the resolved absolute path. That path is kept in
                // ConfigurationUrl so that DeleteTempFiles later removes the same file.
                blnRes = VerintSDK.VAPA_LoadConfigureFile(ConfigurationUrl);
                if (!blnRes)
                {
                    DebugHelper.Write(new Exception("喊话用音频设备配置文件加载失败"));//报告错误
                    return false;
                }

                //加载所有设备
                IntPtr[] szAllAudioPlayers = new IntPtr[AudioDeviceCount];
                // The native call receives the array and its size and returns the number of
                // devices found, which bounds the loop below; fewer than one ends initialization
                // with false.
                int hasDeviceCount = VerintSDK.VAPA_GetAllAudioDevices(szAllAudioPlayers, AudioDeviceCount);//返回实际的设备数量
                if (hasDeviceCount < 1)
                {
                    DebugHelper.Write("没发现喊话用音频设备");//报告错误
                    return false;
                }

                char[] nameBuffer = new char[99];
                char[] ipBuffer = new char[16];
                string ip, name; int fristWrongCharLoc=0;
                for (int i = 0; i < hasDeviceCount; i++)
                {
                    // Fills the name and IP buffers, each limited by the length passed beside it.
                    VerintSDK.VAPA_GetDeviceInfo(szAllAudioPlayers[i], nameBuffer, nameBuffer.Length, ipBuffer, ipBuffer.Length);
                    name = new string(nameBuffer);
                    // The text is cut at the first NUL. If a buffer holds no NUL, IndexOf returns
                    // -1, Substring throws, and the outer catch makes Initialize return false.
                    fristWrongCharLoc = name.IndexOf('\0');                    
                    name = name.Substring(0, fristWrongCharLoc);

                    ip  = new string(ipBuffer);
                    fristWrongCharLoc  = ip.IndexOf('\0');
                    ip  = ip.Substring(0, fristWrongCharLoc);
                    // The handle is stored with the name and IP for the select and unselect calls;
                    // matching later uses only the IP string.
                    AudioDeviceInfo deviceInfo = new AudioDeviceInfo(name, ip, szAllAudioPlayers[i]);
                    audioDeviceList.Add(deviceInfo);
                }
                return true;
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex);
                return false;
            }
        }
        //释放所有内部资源
        private static void Free()
        {
            // Clearing these static lists affects every instance, since all of them share the
            // lists.
            currentAudioPlayers.Clear();
            audioDeviceList.Clear();
            previousAudioPlayers.Clear();

            //释放声卡
            try
            {
                // Finalizes the native library. Success or failure is only logged, and init is
                // reset in both cases, so the next parameterless constructor initializes again.
                if (VerintSDK.VAPA_FinalizeLibrary())
                {
                    DebugHelper.Write("释放喊话资源");
                }
                else
                {
                    DebugHelper.Write("释放喊话资源失败");
                }
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex, "音频动态链接库出错");
            }

            init = false;
        }

        //停止播放            
        private bool Stop()
        {
            // Starts as true so that Stop succeeds when nothing is playing and no devices are
            // selected. Every call blocks for three seconds after the stop check, even when
            // nothing was playing.
            bool blnRes = true;
            try
            {             
                // Asks the library to stop only while output is still running.
                if (!VerintSDK.VAPA_IsWavStopped())
                {
                    //停止执行媒体设备的播放
                    blnRes = VerintSDK.VAPA_StopPA();
                    if (!blnRes)
                    {
                        DebugHelper.Write("停止喊话设备失败");
                        return blnRes;
                    }
                }

                //等待某些设备关闭
                Thread.Sleep(3000);

                // Unselects each device selected by the last PlayRecord or StartMIC call. The
                // first failure returns false at once and skips the clear below, so the list keeps
                // all its devices.
                foreach (var device in previousAudioPlayers)
                {
                    blnRes = VerintSDK.VAPA_UnselectDevice(device.DeviceHandle);
                    if (!blnRes)
                    {
                        DebugHelper.Write("移出喊话设备 {0} 失败", device.DeviceName);
                        return blnRes;
                    }
                }                
            }
            catch (Exception ex)
            {
                // An exception is only logged; execution goes on to the clear, and the method
                // returns whatever value blnRes last held.
                DebugHelper.Write(ex, "音频动态链接库出错");
            }
            // Because the list is cleared here, TurnOff must run before Stop, since both walk this
            // list.
            if (previousAudioPlayers != null)
                previousAudioPlayers.Clear();
            return blnRes;
        }

        //开始播放 
        private bool Start()
        {
            try
            {
                // Starts output only when it is stopped; if output is already running, the method
                // returns true without calling the library.
                if (VerintSDK.VAPA_IsWavStopped())
                {

                    // Starts without a file; StartMIC uses this for live microphone output.
                    bool blnRes = VerintSDK.VAPA_StartPA();
                    if (!blnRes)
                    {
                        DebugHelper.Write("启动喊话设备失败");
                        //报告错误
                    }
                    return blnRes;

                }
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex, "音频动态链接库出错");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 开始播放，并指定文件
        /// </summary>
        /// <param name="audioFile">播放音频文件</param>
        /// <param name="loop">是否循环播放</param>
        private bool Start(string audioFile, bool loop)
        {
            // A missing file fails before the library is touched.
            if (!File.Exists(audioFile))
            {
                DebugHelper.Write("音频文件不存在：{0}", audioFile);
                return false;
            }
            bool blnRes = false;
            try
            {

                // If output is already running, blnRes stays false and the method returns false,
                // unlike the parameterless Start.
                if (VerintSDK.VAPA_IsWavStopped())
                {
                    // The loop argument is passed to the library as its loop-play flag.
                    blnRes = VerintSDK.VAPA_StartPA(audioFile,loop);
                    if (!blnRes)
                    {
                        //报告错误
                        DebugHelper.Write("启动喊话设备失败，音频文件：{0}，错误信息：{1}", audioFile, VerintSDK.VAPA_GetLastErrorString());
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex, "音频动态链接库出错");
            }
            return blnRes;
        }

        /// <summary>
        /// Reads the speaker XML. Each Speaker element with an ip attribute, optionally holding
        /// PowerSwitch elements with type, ip and io attributes, becomes a Loudspeaker that is
        /// passed to AddSpeaker.
        /// </summary>
        private void AddSpeakerFromFile()
        {
            try
            {
                XmlDocument objXmlDocument = new XmlDocument();
                // With a null resolver, the loader does not fetch external resources referenced by
                // the document.
                objXmlDocument.XmlResolver = null;
                objXmlDocument.Load(PlayerConfigurationUrl);
                XmlElement objDocumentElement = objXmlDocument.DocumentElement;
                IPAddress address = null;
                string type;
                int io;
                Loudspeaker speaker;
                // Each child node is cast to XmlElement. A comment or text node between elements
                // throws InvalidCastException, which the outer catch logs, and the remaining
                // speakers are not processed.
                foreach (XmlElement objSpeakerNode in objDocumentElement.ChildNodes)
                {
                    if (objSpeakerNode.Name == "Speaker")
                    {
                        speaker = new Loudspeaker();
                        // A missing ip attribute gives a null attribute and a
                        // NullReferenceException, which the outer catch handles like any other
                        // error.
                        if (IPAddress.TryParse(objSpeakerNode.Attributes["ip"].Value, out address))
                        {
                            speaker.IPAddr = address;
                            // If there are several PowerSwitch children, the last valid one wins.
                            // Invalid ones are logged, and the speaker is still added without that
                            // switch.
                            foreach (XmlElement objSwitchNode in objSpeakerNode.ChildNodes)
                            {
                                if (objSwitchNode.Name == "PowerSwitch")
                                {
                                    type = objSwitchNode.Attributes["type"].Value;
                                    if (IPAddress.TryParse(objSwitchNode.Attributes["ip"].Value, out address))
                                    {
                                        if (int.TryParse(objSwitchNode.Attributes["io"].Value, out io))
                                        {
                                            speaker.PowerSwitch = new PowerSwitch(type, address, io);
                                        }
                                        else
                                        {
                                            DebugHelper.Write(new ArgumentException(string.Format("喊话设备电源开关的io格式不正确，文件名：{0}", PlayerConfigurationUrl)));
                                        }
                                    }
                                    else
                                    {
                                        DebugHelper.Write(new ArgumentException(string.Format("喊话设备电源开关的IP格式不正确，文件名：{0}", PlayerConfigurationUrl)));
                                    }
                                }
                            }
                            // AddSpeaker selects only speakers whose IP matches an enumerated
                            // device; it logs the others.
                            AddSpeaker(speaker);
                        }
                        else
                        {
                            DebugHelper.Write(new ArgumentException(string.Format("喊话设备配置的IP格式不正确，文件名：{0}", PlayerConfigurationUrl)));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex);
            }
            finally
            {
                // Runs whether or not parsing succeeded, so the configuration files are removed
                // even after an error when deletion is enabled.
                DeleteTempFiles();//删除临时文件
            }
        }

        /// <summary>
        /// 删除临时文件
        /// </summary>
        private void DeleteTempFiles()
        {
            try
            {
                // Deletes both the speaker file and the device configuration file loaded by
                // Initialize; any I/O error is ignored.
                if (DeletePalyerConfigFileAfterUse)
                {
                    if (File.Exists(PlayerConfigurationUrl))
                        File.Delete(PlayerConfigurationUrl);

                    if (File.Exists(ConfigurationUrl))
                        File.Delete(ConfigurationUrl);
                }
            }
            catch
            {
            }
        }

        #region 电源开关
        /// <summary>
        /// Works only on devices in previousAudioPlayers, so it must follow device selection in
        /// PlayRecord or StartMIC. Each switch is reached through NetIOFactory, and each failure is
        /// appended to errorMsg as a line; an empty errorMsg means every configured switch
        /// responded.
        /// </summary>
        private void TurnOn( out string errorMsg )
        {
            errorMsg = string.Empty;
            foreach (var device in previousAudioPlayers)//循环设备，操作开关
            {
                if (device.HasPowerSwitch())
                {
                    var io = NetIOFactory.GetNetIO(device.PowerSwitch.ProductType, device.PowerSwitch.IPAddr);
                    if (io.Connect())
                    {
                        int[] errorSwitchList = io.Open(device.PowerSwitch.IONumber);
                        if (!DataTypeHelper.IsListNullOrEmpty(errorSwitchList))
                        {
                            errorMsg += "打开电源开关失败。IP:" + device.PowerSwitch.IPAddr.ToString() + " IO:" + errorSwitchList[0].ToString() + "。\r\n";
                        }
                        else
                        {
                            DebugHelper.Write("打开电源开关：{0}-{1}-{2}", device.PowerSwitch.ProductType, device.PowerSwitch.IPAddr, device.PowerSwitch.IONumber);
                        }
                    }
                    else
                    {
                        errorMsg += "连接电源开关失败。IP:" + device.PowerSwitch.IPAddr.ToString() + "。\r\n";
                    }
                }
                else
                {
                    // A device without a switch is only logged and does not count as an error.
                    DebugHelper.Write("喇叭 {0} 没有配置电源关系", device.IP);
                }
            }
        }
        /// <summary>
        /// Mirrors TurnOn but uses Close, and skips devices without a switch silently. It must run
        /// before Stop, because Stop clears the list it walks.
        /// </summary>
        private void TurnOff(out string errorMsg)
        {
            errorMsg = string.Empty;
            foreach (var device in previousAudioPlayers)//循环设备，操作开关
            {
                if (device.HasPowerSwitch())
                {
                    var io = NetIOFactory.GetNetIO(device.PowerSwitch.ProductType, device.PowerSwitch.IPAddr);
                    if (io.Connect())
                    {
                        int[] errorSwitchList = io.Close(device.PowerSwitch.IONumber);
                        if (!DataTypeHelper.IsListNullOrEmpty(errorSwitchList))
                        {
                            errorMsg += "关闭电源开关失败。IP:" + device.PowerSwitch.IPAddr.ToString() + " IO:" + errorSwitchList[0].ToString() + "。\r\n";
                        }
                        else
                        {
                            DebugHelper.Write("关闭电源开关：{0}-{1}-{2}", device.PowerSwitch.ProductType, device.PowerSwitch.IPAddr, device.PowerSwitch.IONumber);
                        }
                    }
                    else
                    {
                        errorMsg += "关闭电源开关失败。IP:" + device.PowerSwitch.IPAddr.ToString() + "。\r\n";
                    }
                }
            }
        }
        #endregion 
        #endregion 
        #region 接口方法
        /// <summary>
        /// 使用全部可用的喇叭
        /// </summary>
        public bool AddAllSpeaker()
        {
            // Replaces the selection with every enumerated device; each keeps whatever PowerSwitch
            // was set on it earlier.
            currentAudioPlayers.Clear();
            currentAudioPlayers.AddRange(audioDeviceList);
            return true;
        }
        /// <summary>
        /// 使用指定喇叭
        /// </summary>
        /// <param name="speakers">IP地址列表</param>
        public bool AddSpeaker(params Loudspeaker[] speakers)
        {
            foreach (var s in speakers)
            {
                // The probe is matched by IP string, so IPAddress.ToString must produce the same
                // text the library reported.
                AudioDeviceInfo devicesData = AudioDeviceInfo.FromIPAddress(s.IPAddr);

                if (!currentAudioPlayers.Contains(devicesData))
                {
                    // A speaker missing from the enumerated list is logged and skipped.
                    int deviceIndex = audioDeviceList.IndexOf(devicesData);
                    if (deviceIndex != -1)
                    {
                        devicesData = audioDeviceList[deviceIndex];
                        // The switch is written onto the shared list entry, so it also persists
                        // for later AddAllSpeaker calls; a speaker with IsElectric false has any
                        // earlier switch cleared.
                        if (s.IsElectric)
                        {
                            devicesData.PowerSwitch = s.PowerSwitch;
                        }
                        else
                        {
                            devicesData.PowerSwitch = null;
                        }
                        currentAudioPlayers.Add(devicesData);
                    }
                    else
                    {
                        DebugHelper.Write(new Exception("喊话设备没有在初始化列表中，请在配置文件中添加该设备：" + s.IPAddr));
                    }
                }
                else //重置开关设备
                {
                    // For a speaker that is already selected, a switch is added only when none
                    // exists; an existing switch is neither replaced nor cleared.
                    devicesData = currentAudioPlayers[currentAudioPlayers.IndexOf(devicesData)];

                    if (!devicesData.HasPowerSwitch() && s.IsElectric)
                    {
                        devicesData.PowerSwitch = s.PowerSwitch;
                    }
                }
            }
            // Returns true if any speaker is selected at all, including ones from earlier calls,
            // so a call in which every address is unknown can still return true.
            return currentAudioPlayers.Count > 0;
        }
        /// <summary>
        /// 停止指定的媒体设备播放。默认一次性添加所有播放器。暂不支持单独播放媒体设备。
        /// </summary>
        /// <param name="speakers">设备IP列表</param>
        public bool RemoveSpeaker(params IPAddress[] speakers)
        {
            // Unknown or unselected addresses are ignored, and the method always returns true.
            // Output that is already running is not changed until the next Stop.
            foreach (var s in speakers)
            {
                AudioDeviceInfo devicesData = AudioDeviceInfo.FromIPAddress(s);

                if (currentAudioPlayers.Contains(devicesData))
                {
                    currentAudioPlayers.Remove(devicesData);
                }
            }
            return true;
        }
        /// <summary>
        /// 清空喇叭列表，释放所有设备
        /// </summary>
        public bool ClearSpeaker()
        {
            // Clears only the selection; devices selected in the library stay selected until the
            // next Stop.
            currentAudioPlayers.Clear();
            return true;
        }

        /// <summary>
        /// 停止当前播放并使用指定的WAV文件播放，开启电源开关，播放指定的时间，然后停止播放，并关闭电源开关
        /// </summary>
        /// <param name="audioFile">WAV文件路径</param>
        /// <param name="duration">播放完毕之后，保持连接的时间</param>
        /// <param name="loopPlay">是否持续播放直到结束喊话</param>
        /// <param name="checkPowerSwitch">是否开关电源开关</param>
        public bool PlayRecord(string audioFile, TimeSpan duration, bool loopPlay, bool checkPowerSwitch)
        {
            // Stop ends earlier output and unselects the previous devices, blocking for three
            // seconds; if it fails, the method aborts before anything is selected.
            if (!Stop()) return false;

            // A device that fails to select is logged and left out. Only devices selected
            // successfully go into previousAudioPlayers, which TurnOn, TurnOff and Stop use later.
            foreach (var audioPlayer in currentAudioPlayers)//加入媒体设备，建立连接
            {
                if (!VerintSDK.VAPA_SelectDevice(audioPlayer.DeviceHandle))
                {
                    DebugHelper.Write("加入喊话设备 {0} 失败", audioPlayer.DeviceName);
                }
                else
                {
                    previousAudioPlayers.Add(audioPlayer);
                }
            }
            // With an empty current selection this check fails, so at least one speaker must be
            // added first.
            if (previousAudioPlayers.Count == 0)
            {
                DebugHelper.Write("没有加入任何喊话设备");
                return false;
            }
            string errorMsg;
            if (checkPowerSwitch)
            {
                // If any switch fails, the method returns false while the devices are still
                // selected; the next Stop unselects them.
                TurnOn(out errorMsg);
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    DebugHelper.Write(new Exception(errorMsg));
                    return false;
                }
            }
            
            bool returnValue = false;
            try
            {
                //转化为绝对路径
                audioFile = FileHelper.GetFullPath(audioFile);               

                // Start returns false if output is already running or the file is missing. In that
                // case there is no wait, but the switches are still turned off and the devices
                // released.
                if( Start( audioFile, loopPlay ) )
                {
                    returnValue = true;
                    // Blocks the calling thread for the given duration; with the Stop calls before
                    // and after it, a whole call lasts about the duration plus six seconds.
                    System.Threading.Thread.Sleep(duration);//维持喊话时间
                }
                
                // Switches are turned off before Stop, because Stop clears previousAudioPlayers.
                if (checkPowerSwitch)
                {
                    TurnOff(out errorMsg);
                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        DebugHelper.Write(new Exception(errorMsg));
                    }
                }

                Stop();
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex, "音频动态链接库出错");
                
            }

            // Returns true only when playback started, even if powering off or stopping failed
            // afterwards.
            return returnValue;
        }
        /// <summary>
        /// 停止播放，启动麦克风输出
        /// </summary>
        /// <param name="checkPowerSwitch">是否开关电源开关</param>
        public bool StartMIC(bool checkPowerSwitch)
        {
            // Uses the same selection and power sequence as PlayRecord, but starts output without
            // a file and returns at once, leaving output running until EndMIC.
            try
            {
                if (!Stop())
                {
                    //报告错误
                    return false;
                }
                
                foreach (var audioPlayer in currentAudioPlayers)//加入媒体设备，建立连接
                {
                    if (!VerintSDK.VAPA_SelectDevice(audioPlayer.DeviceHandle))
                    {
                        DebugHelper.Write("加入喊话设备 {0} 失败", audioPlayer.DeviceName);
                    }
                    else
                    {
                        previousAudioPlayers.Add(audioPlayer);
                    }
                }
                if (previousAudioPlayers.Count == 0)
                {
                    DebugHelper.Write("没有加入任何喊话设备");
                    return false;
                }
                if (checkPowerSwitch)
                {
                    string errorMsg;
                    TurnOn(out errorMsg);
                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        DebugHelper.Write(new Exception(errorMsg));
                        return false;
                    }
                }
                else
                {
                    DebugHelper.Write("人工喊话，无需控制喇叭电源");
                }
                // Start also returns true when output was already running.
                return Start();
            }
            catch (Exception ex)
            {
                 DebugHelper.Write(ex, "音频动态链接库出错");
                 return false;
            }
        }

        /// <summary>
        /// 停止喊话，停止输出，关闭电源开关
        /// </summary>
        public bool EndMIC(bool checkPowerSwitch)
        {
            try
            {
                // Switches are turned off first, while previousAudioPlayers still lists the
                // devices. A switch failure returns false before Stop, which leaves output running
                // and the devices selected.
                if (checkPowerSwitch)
                {
                    string errorMsg;
                    TurnOff(out errorMsg);
                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        DebugHelper.Write(new Exception(errorMsg));
                        return false;
                    }
                }
                return Stop();
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex, "音频动态链接库出错");
                return false;
            }
        }

        /// <summary>
        /// 查看设备是否打开（因为同时挂载多个设备，且开关不一致，根据最后一个挂载的设备，看设备是否打开）
        /// </summary>
        public bool IsDeviceOn()
        {
            try
            {
                // Reports whether the library's output is running, not the state of any power
                // switch; an exception counts as off.
                return !VerintSDK.VAPA_IsWavStopped();
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex);
                return false;
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Free resets state shared by all instances, so disposing one instance releases the
            // library for all of them.
            Free();
        }

        #endregion
    }    
    /// <summary>
    /// Static P/Invoke bindings to VsipAudioPALib.dll. Each function is bound by the exact exported
    /// symbol name given in EntryPoint, and the bool results use the default Win32 BOOL
    /// marshalling. A missing DLL or symbol throws at the first call, which Initialize catches.
    /// </summary>
    public class VerintSDK
    {
        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_InitializeLibrary@@YAHXZ")]
        public static extern bool VAPA_InitializeLibrary();

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_FinalizeLibrary@@YAHXZ")]
        public static extern bool VAPA_FinalizeLibrary();

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_GetLastErrorString@@YAPBDXZ")]
        public static extern string VAPA_GetLastErrorString();

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_LoadConfigureFile@@YAHPBD@Z")]
        public static extern bool VAPA_LoadConfigureFile(string szConfigXMLFile);

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_GetAllAudioDevices@@YAHPAPAXH@Z")]
        public static extern int VAPA_GetAllAudioDevices(IntPtr[] audioDevices, int iMaxDevice);

        /// <summary>
        /// The caller supplies both char buffers and their lengths; the library writes
        /// NUL-terminated text, which callers trim at the first NUL.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_GetDeviceInfo@@YAHPAXPADH1H@Z")]
        public static extern bool VAPA_GetDeviceInfo(IntPtr audioDevice,
            [System.Runtime.InteropServices.Out]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)]
            char[] szDeviceName, int nMaxLenDeviceName,
            [System.Runtime.InteropServices.Out]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)]
            char[] szDeviceIP, int nMaxLenDeviceIP);

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_SelectDevice@@YAHPAX@Z")]
        public static extern bool VAPA_SelectDevice(IntPtr audioDevice);

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_UnselectDevice@@YAHPAX@Z")]
        public static extern bool VAPA_UnselectDevice(IntPtr audioDevice);

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_UnselectAllDevices@@YAHPAX@Z")]
        public static extern bool VAPA_UnselectAllDevices();

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_GetAllSelectedDevices@@YAHPAPAXH@Z")]
        public static extern int VAPA_GetAllSelectedDevices(IntPtr[] audioDevices, int iMaxDevice);

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_StartPA@@YAHXZ")]
        public static extern bool VAPA_StartPA();

        /// <summary>
        /// This overload takes a file and a loop flag and is bound to a separate export from the
        /// parameterless StartPA.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_StartPA@@YAHPBDH@Z")]
        public static extern bool VAPA_StartPA(string szWavFile, bool bLoopPlay);

        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_StopPA@@YAHXZ")]
        public static extern bool VAPA_StopPA();
        /// <summary>
        /// Used throughout as the running check: true means no output is active.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("VsipAudioPALib.dll", EntryPoint = "?VAPA_IsWavStopped@@YAHXZ")]
        public static extern bool VAPA_IsWavStopped();
    }
}
