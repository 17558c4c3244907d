/*
 * Builds hex-text control frames for pan-tilt-zoom camera commands and sends text as UDP
 * datagrams. GetPTZCtl16Str joins a fixed header, the command byte, a two-byte camera number from
 * GetCamHigDown, the speed, a 00 byte and a checksum from GetJiaoYanByCamHD, all as
 * space-separated hex text. The checksum is computed over PtzBack in that fourth position, while
 * the frame itself carries 00 there.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

namespace SystemBase
{
    public class SocketMessage
    {
        public string GetPTZCtl16Str(string CamID, string pType, int PtzSpeed, string PtzBack)
        {

            string MSG16 = "57 54 4F 45 f6 ";

            string a = GetCamHigDown(CamID);
            string[] CamIDBytes = a.Split(' ');
            string PtzSpeed16 = Convert.ToString(PtzSpeed, 16);
            // Pads to two hex digits: 5 gives "05", 63 gives "3f".
            PtzSpeed16 = PtzSpeed16.Length == 1 ? "0" + PtzSpeed16 : PtzSpeed16;
            // pType "01", camera "5", speed 5 and PtzBack "00" sum to 0x0B, so the frame ends "01
            // 00 05 05 00 b", with the checksum left unpadded.
            string CRC8 = GetJiaoYanByCamHD(pType + " " + CamIDBytes[0] + " " + CamIDBytes[1] + " " + PtzSpeed16 + " " + PtzBack);
            MSG16 = MSG16 + pType.Trim() + " " + a.Trim() + " " + PtzSpeed16.Trim() + " 00 " + CRC8;
            
            return MSG16;
        }

        /// <summary>
        /// Collapses runs of spaces to one, counts tokens as (length + 1) / 3, which assumes
        /// two-digit tokens, sums them as hex, takes the sum mod 256 and clears the top bit.
        /// </summary>
        private string GetJiaoYanByCamHD(string strNum)
        {                        
            string strReturnNumber = "00";
            string strCollapsed = "";
            for (int i = 0; i < strNum.Length; i++)
            {
                if (strNum.Substring(i, 1) == " ")
                {
                    strCollapsed = strCollapsed + strNum.Substring(i, 1);
                    if (strNum.Substring(i - 1, 1) == " ")
                    {
                        strCollapsed = strCollapsed.Remove(strCollapsed.Length - 1, 1);
                    }
                }
                else
                {
                    strCollapsed = strCollapsed + strNum.Substring(i, 1);
                }
            }
            int iAdd = (strCollapsed.Length + 1) / 3;
            string[] strBytes;
            char[] splitSymbol = "".ToCharArray();
            int intSum = 0, intAdd = 0, intR = 0;
            intAdd = 0;
            // An empty separator array makes Split break on whitespace, and the count limit keeps
            // any leftover text in the last token.
            strBytes = strCollapsed.Split(splitSymbol, iAdd);
            for (int i = 0; i < iAdd; i++)
            {
                intAdd = Convert.ToInt32(strBytes[i], 16);
                intSum = intSum + intAdd;
            }
            intR = intSum % 256;
            strReturnNumber = Convert.ToString(intR, 16);            
            int intR16 = int.Parse(strReturnNumber, System.Globalization.NumberStyles.AllowHexSpecifier);
            // A sum of 500 gives 500 mod 256 = 244 (0xF4), minus 128 = 116, returned as "74".
            intR16 = intR16 >= 128 ? intR16 - 128 : intR16;
            strReturnNumber = Convert.ToString(intR16, 16);            
            return strReturnNumber;
        }

        /// 将摄像机编码转换成两字节高低位字符串
        ///<param name="CamID">摄像机编号</param>
        private string GetCamHigDown(string CamID)
        {
            // Below 128 gives "00 xx"; from 128 on, the high byte is 80 and the low byte is the
            // number minus 128, so 130 gives "80 02". Non-numeric text throws here.
            int iCamID = Convert.ToInt32(CamID);
            string c;
            if (iCamID < 128)
            {
                string Y16 = Convert.ToString(iCamID, 16);
                string Pad16 = Y16.Length == 1 ? "0" + Y16 : Y16;
                c = "00 " + Pad16;
            }
            else
            {
                string H16 = Convert.ToString(iCamID - 128, 16);
                c = "80 " + (H16.Length == 1 ? "0" + H16 : H16);
            }                
            return c;
        }

        /// <summary>
        /// Sends the message text as one UDP datagram to host:port; a host name is resolved.
        /// </summary>
        public void UDPSendMSG(string msg, string host, int port)
        {
            // Close in finally releases the socket even when Send throws; resolve or send errors
            // still reach the caller.
            UdpClient udp = new UdpClient();
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(msg);
                udp.Send(data, data.Length, host, port);
            }
            finally
            {
                udp.Close();
            }
        }
    }
}
