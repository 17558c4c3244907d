using System;

namespace SystemBase
{
    /// <summary>
    /// Dlp消息发送管理器
    /// </summary>
    public class SocketManager
    {
        System.Net.Sockets.TcpClient tcpclient;

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="strIP">大华配置IP</param>
        /// <param name="strPort">大华配置端口</param>
        /// <param name="str">控制信息</param>
        public void SendMSG(string strIP, string strPort, string str)
        {
            // Each call opens a new TCP connection, writes the decoded bytes once, then closes it,
            // also when it fails. Bad IP or port text throws before connecting.
            tcpclient = new System.Net.Sockets.TcpClient();
            try
            {
                System.Net.IPEndPoint ipe = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(strIP), int.Parse(strPort));

                try
                {
                    tcpclient.Connect(ipe);
                }
                catch(Exception e)
                {
                    throw e;
                }
           
                System.Net.Sockets.NetworkStream ns = tcpclient.GetStream();
                //转为字节传送
                byte[] data = HexStringToByteArray(str);
                if (data != null) ns.Write(data, 0, data.Length);            
                ns.Flush();
                ns.Close();
            }
            finally
            {
                tcpclient.Close();
            }

        }

        /// <summary>
        /// Splits on single spaces or dashes and parses each token as hex. Doubled or trailing
        /// separators give an empty token, which fails and is rethrown wrapped.
        /// </summary>
        private byte[] HexStringToByteArray(string s)
        {

            try
            {
                char[] splitSymbol = { ' ', '-' };
                string[] ss = s.Split(splitSymbol);
                byte[] b = new byte[ss.Length];
                for (int i = 0; i < ss.Length; i++)
                {
                    b[i] = Convert.ToByte(ss[i], 16);
                }

                return b;
            }
            catch(Exception e)
            {
                throw new Exception("消息转换失败！", e);
            }
        }
    }
}
