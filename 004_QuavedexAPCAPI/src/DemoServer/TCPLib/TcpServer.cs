/*
 * TCP server base of the DemoServer: StartListening binds endPoint, listens and accepts on a
 * background thread; each accepted socket is handed to Connected on a thread of its own (the
 * handler blocks while it serves the connection). StopListening sets listener to null, which ends
 * the accept loop and the handlers' read loops.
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

    public event EventHandler<TcpServerEventArgs> Connected;

    public void StartListening()
    {
      if (listener != null)
        return;
      var socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
      socket.Bind(endPoint);
      socket.Listen(pendingConnectionQueueSize);
      listener = socket;
      new Thread(() => AcceptConnections(socket)) { IsBackground = true }.Start();
    }

    public void StopListening()
    {
      Socket socket = listener;
      listener = null;
      socket?.Close();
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
