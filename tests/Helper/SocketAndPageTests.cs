/*
 * Tests the socket helper against a loopback listener, both for a full send, receive and close
 * exchange and for the false results it gives without a connection. Also tests the JavaScript
 * helper's script registration on a Page and its direct writes to an HTTP response. The page test
 * runs in a separate application domain and sets HttpContext.Current by hand, clearing it
 * afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.UI;
using CYLETOR.Ants.App.Helper;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Helper
{
    /// <summary>A page's script manager, as the page's Init leaves it.</summary>
    class PageScriptManager : ScriptManager
    {
        public PageScriptManager(Page page)
        {
            // The control joins the page before OnInit runs, so its initialization finds the page
            // it belongs to.
            page.Controls.Add(this);
            OnInit(EventArgs.Empty);
        }
    }

    public class SocketAndPageTests
    {
        [Fact]
        public void WinSockHelperTalksToAListener()
        {
            // Port 0 lets the system pick a free port, which is read back from the bound endpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var echo = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var buffer = new byte[64];
                    var stream = client.GetStream();
                    // One read of up to 64 bytes is echoed back with an extra 0xEE byte appended;
                    // shutting down the send side ends the client's stream, and the last read
                    // waits for the client to close.
                    int n = stream.Read(buffer, 0, buffer.Length);
                    stream.Write(buffer, 0, n);
                    stream.Write(new byte[] { 0xEE }, 0, 1);
                    client.Client.Shutdown(SocketShutdown.Send);
                    stream.Read(buffer, 0, buffer.Length);
                }
            });
            echo.Start();
            try
            {
                Socket socket = WinSockHelper.ConnectSocket("127.0.0.1", port, 1000);
                Assert.NotNull(socket);
                Assert.True(WinSockHelper.Send(new byte[] { 1, 2, 3 }, ref socket));
                byte[] received = null;
                // Gives the echo and the extra byte time to arrive, so a single Receive returns
                // all four bytes.
                Thread.Sleep(200);
                Assert.True(WinSockHelper.Receive(ref received, ref socket));
                Assert.Equal(new byte[] { 1, 2, 3, 0xEE }, received);
                Assert.True(WinSockHelper.Close(ref socket));
                // The echo thread ends only after its final read returns on the client's close, so
                // a successful join shows the close reached the peer.
                Assert.True(echo.Join(5000));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void WinSockHelperRefusesMissingAndUnconnectedSockets()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener leaves a port with nothing behind it, so the 500 ms connect
            // attempt fails and returns null.
            listener.Stop();

            Socket socket = WinSockHelper.ConnectSocket("127.0.0.1", port, 500);
            Assert.Null(socket);
            byte[] received = null;
            // Each call on the null socket reports false rather than throwing, as does Send on a
            // socket that was created but never connected.
            Assert.False(WinSockHelper.Send(new byte[] { 1 }, ref socket));
            Assert.False(WinSockHelper.Receive(ref received, ref socket));
            Assert.False(WinSockHelper.Close(ref socket));

            Socket unconnected = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            Assert.False(WinSockHelper.Send(new byte[] { 1 }, ref unconnected));
        }

        /// <summary>
        /// Runs in its own application domain: once ASP.NET's runtime has started in a domain,
        /// Mono's WCF no longer reads client endpoints from the test's App.config.
        /// </summary>
        [Fact]
        public void JsHelperRegistersScriptsAndWritesToTheResponse()
        {
            // The new domain copies the current setup, so it sees the same base directory and
            // configuration; it is unloaded in finally even when an assertion fails.
            AppDomain domain = AppDomain.CreateDomain("page", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(RegisterScriptsAndWriteToTheResponse);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        static void RegisterScriptsAndWriteToTheResponse()
        {
            var page = new Page();
            JsHelper.JsAlertMsg(page, "saved");
            JsHelper.JsAlertMsg(page, "shown");
            // Startup script keys are "p_js" followed by the script, so two different messages
            // register two separate scripts.
            Assert.True(page.ClientScript.IsStartupScriptRegistered(page.GetType(), "p_js" + "alert('saved');"));
            Assert.True(page.ClientScript.IsStartupScriptRegistered(page.GetType(), "p_js" + "alert('shown');"));
            JsHelper.JsAlertMsg(page, "it's\r\ndone");
            Assert.True(page.ClientScript.IsStartupScriptRegistered(page.GetType(), "p_js" + "alert('it\\u0027s\\r\\ndone');"));
            string js = "alert('saved');location.href='list.aspx';";
            JsHelper.JsAlertMsgAndToURL(page, "saved", "list.aspx");
            Assert.True(page.ClientScript.IsStartupScriptRegistered(page.GetType(), "p_js" + js));
            // ExecuteScriptManagerJs is called only once a script manager sits on the page; each
            // block is keyed by its script text.
            new PageScriptManager(page);
            JsHelper.ExecuteScriptManagerJs(page, "first();");
            JsHelper.ExecuteScriptManagerJs(page, "other();");
            Assert.True(page.ClientScript.IsClientScriptBlockRegistered(page.GetType(), "first();"));
            Assert.True(page.ClientScript.IsClientScriptBlockRegistered(page.GetType(), "other();"));
            JsHelper.SetServerControlFocus(page, "name");
            Assert.True(page.ClientScript.IsStartupScriptRegistered(page.GetType(), "focus"));

            var writer = new StringWriter();
            // The page-less overloads write through HttpContext.Current, so a context whose
            // response writes into a StringWriter captures their output.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(writer));
            try
            {
                JsHelper.JsAlertMsg("done");
                JsHelper.JsAlertMsg("it's done");
                JsHelper.JsAlertMsgAndWindowOpen("open", "report.aspx", "_blank");
                // Flush pushes the buffered response into the writer before it is read.
                HttpContext.Current.Response.Flush();
                Assert.Contains("<script>alert('done');</script>", writer.ToString());
                Assert.Contains("<script>alert('it\\u0027s done');</script>", writer.ToString());
                Assert.Contains("window.open('report.aspx','_blank');", writer.ToString());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
