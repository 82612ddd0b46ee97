/*
 * Frames a request for TCP. A type byte names the smallest length width that fits: 1 for up to 255
 * bytes, 2 up to 65535, 3 up to 16777215, otherwise 4. The big-endian length and the request bytes
 * follow, as NetworkReceiver expects. A 300-byte request becomes 2, 0x01, 0x2C and the body, 303
 * bytes in all.
 */
using UnityEngine;
using System;
using System.IO;


public class NetworkSend
{
    private const int TYPE_1_BYTE_LENGTH = 1;
    private const int TYPE_2_BYTE_LENGTH = 2;
    private const int TYPE_3_BYTE_LENGTH = 3;
    private const int TYPE_4_BYTE_LENGTH = 4;

    public NetworkSend()
    {
        
    }

  
    public static byte[] CreateSendBytes(NetRequest netReq)
    {
        // convert request to byte[]
        byte[] reqBytes = netReq.ToArray();

        // tcp packet
        MemoryStream tcpStream = new MemoryStream();
        WagBinaryWriter tcpWriter = new WagBinaryWriter(tcpStream);
        int len = reqBytes.Length;

        if (len <= byte.MaxValue)
        {
            tcpWriter.WriteByte(TYPE_1_BYTE_LENGTH);
            tcpWriter.WriteByte(len);
        }
        else if (len <= UInt16.MaxValue)
        {
            tcpWriter.WriteByte(TYPE_2_BYTE_LENGTH);
            tcpWriter.WriteInt16BE((short)len);
        }
        else if (len <= 16777215)
        {
            // The three-byte length is written by hand, high byte first.
            tcpWriter.WriteByte(TYPE_3_BYTE_LENGTH);
            tcpWriter.WriteByte((len >> 16) & 0xff);
            tcpWriter.WriteByte((len >> 8) & 0xff);
            tcpWriter.WriteByte(len & 0xff);
        }
        else
        {
            tcpWriter.WriteByte(TYPE_4_BYTE_LENGTH);
            tcpWriter.WriteInt32BE(len);
        }
        tcpWriter.Write(reqBytes);
        return tcpStream.ToArray();
    }
}
