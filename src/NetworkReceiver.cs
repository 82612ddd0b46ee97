/*
 * Splits a byte stream into messages framed as one type byte (1 to 4), a big-endian length field
 * of that many bytes, then the body, matching NetworkSend. Receive feeds a buffer through ReadMsg
 * repeatedly and, for each complete frame, has MsgDecode read the body from the shared
 * MemoryStream at offsetData for msgLen bytes. msgType, msgLen, position and
 * lenStreamForCurrentMsg persist between calls, so a frame split across reads resumes where it
 * stopped. An unknown type or a negative length sets IsError, after which every call returns -1
 * and nothing more is decoded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;


public class NetworkReceiver
{
    /// <summary>
    /// Initial capacity only; the MemoryStream grows as writes need.
    /// </summary>
    private const int BUFFER_SIZE = 2048;

    private const int TYPE_1_BYTE_LENGTH = 1;
    private const int TYPE_2_BYTE_LENGTH = 2;
    private const int TYPE_3_BYTE_LENGTH = 3;
    private const int TYPE_4_BYTE_LENGTH = 4;

    /// <summary>
    /// Memory stream to parse message received
    /// </summary>
    private MemoryStream stream;

    /// <summary>
    /// Reader using to parse message
    /// </summary>
    private WagBinaryReader reader;

    /// <summary>
    /// Read position of stream
    /// </summary>
    private int position;

    /// <summary>
    /// Data length at position of stream
    /// </summary>
    private int lenStreamForCurrentMsg;

    /// <summary>
    /// Data start position of current message
    /// </summary>
    private long offsetData;

    /// <summary>
    /// Length of current message
    /// </summary>
    private int msgLen = -1;

    /// <summary>
    /// Field type of current message
    /// </summary>
    private int msgType = -1;

    /// <summary>
    /// Gets a value indicating whether error.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is error; otherwise, <c>false</c>.
    /// </value>
    public bool IsError { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="NetworkReceiver"/> class.
    /// </summary>
    public NetworkReceiver()
    {
        stream = new MemoryStream(BUFFER_SIZE);
        reader = new WagBinaryReader(stream);
    }

    /// <summary>
    /// Receive the specified readBuffer, offset, size and listMsgs.
    /// </summary>
    /// <param name="readBuffer">Read buffer from network stream.</param>
    /// <param name="offset">Offset.</param>
    /// <param name="size">Size of buffer.</param>
    /// <param name="listMsgs">List decoded messages.</param>
    public void Receive(byte[] readBuffer, int offset, int size, List<MsgDecode> listMsgs)
    {
        // A negative ReadMsg result means the frame is incomplete or malformed; its bytes are
        // already in the stream, so the loop stops and the next call continues from there.
        while (size > 0)
        {
            int numRead = ReadMsg(readBuffer, offset, size);
            if (numRead < 0)
            {
                break;
            }

            MsgDecode decoder = new MsgDecode();
            // Must run before the next ReadMsg, which overwrites the stream from position 0.
            decoder.decode(stream, reader, offsetData, msgLen);
            listMsgs.Add(decoder);

            offset += numRead;
            size -= numRead;

            // reset current message information
            lenStreamForCurrentMsg = 0;
            // Resetting msgType makes the next ReadMsg start a fresh frame.
            msgLen = -1;
            msgType = -1;
        }
    }

    /// <summary>
    /// Read a packet from socket
    /// </summary>
    /// <param name="readBuffer">Read buffer from socket.</param>
    /// <param name="offset">Offset of buffer.</param>
    /// <param name="size">Size of buffer.</param>
    /// <returns>-1: need more data to identify a packet - other: number of bytes read</returns>
    public int ReadMsg(byte[] readBuffer, int offset, int size)
    {
        int numRead = 0;
        int lastPosition = 0;
        if (IsError)
        {
            return -1;
        }

        // Start of a new frame: the whole remaining buffer is written at stream position 0,
        // overwriting any earlier frame, and lenStreamForCurrentMsg counts all of it.
        if (msgType < 0)
        {
            // reset position of stream
            stream.Position = 0;
            position = 0;

            // write received bytes to stream to parse type
            stream.Write(readBuffer, offset, size);
            stream.Position = position;

            // read first byte to get type
            msgType = reader.ReadByte();
            position++;
            numRead++;

            // save length data for each receiving
            lenStreamForCurrentMsg = size;            
        }
        else
        {
            // Continuation of a frame: new bytes are appended after those already held, and
            // lastPosition remembers that count so the return value covers only the bytes taken
            // from this call.
            stream.Position = lenStreamForCurrentMsg;

            // save last length
            lastPosition = lenStreamForCurrentMsg;

            // write next data
            stream.Write(readBuffer, offset, size);
            lenStreamForCurrentMsg += size;
        }

        // update current length
        stream.Position = position;
        // Bytes buffered beyond what has been parsed; reading the length field needs msgType of
        // them.
        long tempLen = lenStreamForCurrentMsg - position;

        // read message length and skip first byte
        if (msgLen < 0)
        {
            byte[] bytesInt = new byte[4];
            switch (msgType)
            {
                case TYPE_1_BYTE_LENGTH:
                    if (tempLen < TYPE_1_BYTE_LENGTH)
                    {
                        return -1;
                    }
                    msgLen = reader.ReadByte();
                    position++;
                    numRead++;

                    break;
                case TYPE_2_BYTE_LENGTH:
                    if (tempLen < TYPE_2_BYTE_LENGTH)
                    {
                        return -1;
                    }
                    // Example: length bytes 0x01 0x2C become {0,0,1,44}, which convertToInt reads
                    // as 300.
                    bytesInt[0] = 0;
                    bytesInt[1] = 0;
                    bytesInt[2] = reader.ReadByte();
                    bytesInt[3] = reader.ReadByte();
                    msgLen = convertToInt(bytesInt);

                    position += TYPE_2_BYTE_LENGTH;
                    numRead += TYPE_2_BYTE_LENGTH;
                    break;
                case TYPE_3_BYTE_LENGTH:
                    if (tempLen < TYPE_3_BYTE_LENGTH)
                    {
                        return -1;
                    }
                    bytesInt[0] = 0;
                    bytesInt[1] = reader.ReadByte();
                    bytesInt[2] = reader.ReadByte();
                    bytesInt[3] = reader.ReadByte();
                    msgLen = convertToInt(bytesInt);

                    position += TYPE_3_BYTE_LENGTH;
                    numRead += TYPE_3_BYTE_LENGTH;
                    break;
                case TYPE_4_BYTE_LENGTH:
                    if (tempLen < TYPE_4_BYTE_LENGTH)
                    {
                        return -1;
                    }
                    bytesInt[0] = reader.ReadByte();
                    bytesInt[1] = reader.ReadByte();
                    bytesInt[2] = reader.ReadByte();
                    bytesInt[3] = reader.ReadByte();
                    msgLen = convertToInt(bytesInt);

                    position += TYPE_4_BYTE_LENGTH;
                    numRead += TYPE_4_BYTE_LENGTH;
                    break;
                default:
                    IsError = true;
                    return -1;
            }

            // A four-byte length with the top bit set reads as negative and is treated as an
            // error.
            if (msgLen < 0)
            {
                IsError = true;
                return -1;
            }
        }

        // check msg body enough
        if (lenStreamForCurrentMsg - position < msgLen)
        {
            // Body not complete yet; msgLen and position are kept for the next call.
            return -1;
        }

        // save start position of message
        offsetData = stream.Position;

        // shift current position for next message
        position += msgLen;

        // Frame size minus the bytes supplied by earlier calls. Type 1 with msgLen 10 is a 12-byte
        // frame: arriving whole in one call it returns 12; split as 5 then 7 bytes, the first call
        // returns -1 and the second returns 10+1+1-5 = 7.
        numRead = msgLen + msgType + 1 - lastPosition;

        return numRead;
    }

    /// <summary>
    /// Converts to int32.
    /// </summary>
    /// <returns>The int32.</returns>
    /// <param name="bytes">Bytes.</param>
    private int convertToInt(byte[] bytes)
    {
        // Reverses the array in place on little-endian machines so that BitConverter reads it as
        // big-endian.
        if(BitConverter.IsLittleEndian)
        {
            Array.Reverse(bytes);
        }
        return BitConverter.ToInt32(bytes, 0);
    }

}
