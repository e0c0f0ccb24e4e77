using System;
using System.Net.Sockets;
using Debug = UnityEngine.Debug;

/// <summary>
/// Blocking TCP connection to the login or gateway server. Every message goes out behind a 4-byte
/// little-endian length, and NetThread cuts incoming ones the same way.
/// </summary>
public class TCPClient
{
    private string m_ip;
    private int m_port;
    private Socket m_socket;

    public TCPClient(string ip_, int port_)
    {
        m_ip = ip_;
        m_port = port_;
    }

    public bool Connect()
    {
        try
        {
            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_socket.Connect(m_ip, m_port);
            return true;
        }
        catch (Exception e)
        {
            Debug.Log("connect " + m_ip + ":" + m_port + " failed: " + e.Message);
            Close();
            return false;
        }
    }

    public bool Connected()
    {
        Socket socket = m_socket;
        return socket != null && socket.Connected;
    }

    /// <summary>
    /// A null message (Resend before anything was sent) is skipped; a failed write closes the
    /// connection, so Connected then reports it.
    /// </summary>
    public void Send(byte[] msg_)
    {
        Socket socket = m_socket;
        if (msg_ == null || socket == null || !socket.Connected)
        {
            return;
        }
        byte[] frame = new byte[4 + msg_.Length];
        Array.Copy(BitConverter.GetBytes(msg_.Length), frame, 4);
        Array.Copy(msg_, 0, frame, 4, msg_.Length);
        try
        {
            socket.Send(frame);
        }
        catch (Exception e)
        {
            Debug.Log("send failed: " + e.Message);
            Close();
        }
    }

    /// <summary>
    /// Reads one whole message, or returns null when the connection is closed or times out after
    /// waitMs_ milliseconds with nothing arrived.
    /// </summary>
    internal byte[] Receive(int waitMs_, out bool closed_)
    {
        closed_ = false;
        try
        {
            if (!Connected() || !m_socket.Poll(waitMs_ * 1000, SelectMode.SelectRead))
            {
                closed_ = !Connected();
                return null;
            }
            byte[] head = ReadExactly(4);
            byte[] msg = head == null ? null : ReadExactly(BitConverter.ToInt32(head, 0));
            closed_ = msg == null;
            return msg;
        }
        catch (Exception)
        {
            closed_ = true;
            return null;
        }
    }

    private byte[] ReadExactly(int len_)
    {
        byte[] buf = new byte[len_];
        int got = 0;
        while (got < len_)
        {
            int n = m_socket.Receive(buf, got, len_ - got, SocketFlags.None);
            if (n <= 0)
            {
                return null;
            }
            got += n;
        }
        return buf;
    }

    internal void Close()
    {
        if (m_socket != null)
        {
            m_socket.Close();
            m_socket = null;
        }
    }
}
