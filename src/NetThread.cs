using System.Threading;

/// <summary>
/// Receive loop of one TCPClient on its own thread: each whole message goes to
/// GlobalRef.s_ml.AddCmd, still starting at its command word. Final stops the loop without waiting
/// for it; the loop then closes the connection, as it does when the server closes it.
/// </summary>
public class NetThread
{
    private TCPClient m_client;
    private Thread m_thread;
    private volatile bool m_running;

    public NetThread(TCPClient client_)
    {
        m_client = client_;
    }

    public void start()
    {
        m_running = true;
        m_thread = new Thread(Run);
        m_thread.IsBackground = true;
        m_thread.Start();
    }

    public void Final()
    {
        m_running = false;
    }

    private void Run()
    {
        while (m_running)
        {
            bool closed;
            byte[] msg = m_client.Receive(10, out closed);
            if (closed)
            {
                break;
            }
            if (msg != null && m_running)
            {
                GlobalRef.s_ml.AddCmd(msg);
            }
        }
        m_client.Close();
    }
}
