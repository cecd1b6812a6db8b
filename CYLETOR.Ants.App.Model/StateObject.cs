using System.Linq;
using System.Text;
using System.Net.Sockets;

namespace CYLETOR.Ants.App.Model
{
    // State object for receiving data from remote device. 
    public class StateObject
    {
        // Client socket.
        public Socket workSocket = null;
        // Size of receive buffer.
        public const int BufferSize = 5120000;
        // Receive buffer.
        public byte[] buffer = new byte[BufferSize];
        // Received data string.
        public StringBuilder sb = new StringBuilder();

    }
}
