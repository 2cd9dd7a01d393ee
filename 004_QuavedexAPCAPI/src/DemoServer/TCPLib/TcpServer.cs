/*
 * TCP server base of the DemoServer: StartListening binds endPoint, listens and accepts on a
 * background thread; each accepted socket is handed to Connected on a thread of its own (the
 * handler blocks while it serves the connection). StopListening sets listener to null, which ends
 * the accept loop and the handlers' read loops, and returns when the port is free again.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Quavedex.APCAPI.DemoServer.TCPLib
{
  public class ConnectionState
  {
    public Socket Connection { get; internal set; }
  }

  public class TcpServerEventArgs : EventArgs
  {
    public TcpServerEventArgs(ConnectionState connectionState)
    {
      ConnectionState = connectionState;
    }

    public ConnectionState ConnectionState { get; }
  }

  public class TcpServer
  {
    protected IPEndPoint endPoint;
    protected int pendingConnectionQueueSize;
    protected volatile Socket listener;
    private Thread _acceptThread;

    public event EventHandler<TcpServerEventArgs> Connected;

    public void StartListening()
    {
      if (listener != null)
        return;
      var socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
      socket.Bind(endPoint);
      socket.Listen(pendingConnectionQueueSize);
      listener = socket;
      _acceptThread = new Thread(() => AcceptConnections(socket)) { IsBackground = true };
      _acceptThread.Start();
    }

    public void StopListening()
    {
      Socket socket = listener;
      listener = null;
      socket?.Close();
      // Mono closes the socket only once the accept thread's poll returns: the port is free after it.
      _acceptThread?.Join();
    }

    private void AcceptConnections(Socket socket)
    {
      try
      {
        while (listener == socket)
        {
          if (!socket.Poll(100000, SelectMode.SelectRead))
            continue;
          var args = new TcpServerEventArgs(new ConnectionState { Connection = socket.Accept() });
          new Thread(() => Connected?.Invoke(this, args)) { IsBackground = true }.Start();
        }
      }
      catch (SocketException)
      {
      }
      catch (ObjectDisposedException)
      {
      }
    }
  }
}
