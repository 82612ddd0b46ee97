// Stand-in for the game server: requests in and messages out, through the client's own codec and framing.
using System;
using System.IO;
using System.Reflection;

namespace GameServer {

    /// <summary>One request as the client sent it: the NetRequest header keys and the body.</summary>
    public class Req {
        public int Cmd;
        public long Id;
        public string Session;
        public MsgDecode Data;

        public static Req From(MsgDecode data) {
            return new Req {
                Cmd = data.getInt(NetMessage.PROP_HEADER_CMD),
                Id = data.getLong(NetMessage.PROP_HEADER_ID),
                Session = data.getString(NetMessage.PROP_HEADER_SESSION),
                Data = data,
            };
        }
    }

    public static class Wire {
        static readonly ConstructorInfo netRequest = typeof(NetRequest).GetConstructor(
            BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(FBEncode), typeof(byte[]) }, null);

        /// <summary>The answer to a request: its id and command echoed, and the status.</summary>
        public static Body Reply(Req req, int status = 0, string error = null) {
            var body = new Body()
                .Long(NetMessage.PROP_HEADER_ID, req.Id)
                .Int(NetMessage.PROP_HEADER_CMD, req.Cmd)
                .Int(NetMessage.PROP_HEADER_STATUS, status);
            if (status != 0) {
                body.Bool(NetMessage.PROP_HEADER_IS_DISCONNECT, false);
                body.Str(NetMessage.PROP_HEADER_IS_ERR_TEXT, error);
            }
            return body;
        }

        /// <summary>A message the server sends on its own: response id 0, routed by its command.</summary>
        public static Body Push(int cmd) {
            return new Body()
                .Long(NetMessage.PROP_HEADER_ID, 0)
                .Int(NetMessage.PROP_HEADER_CMD, cmd)
                .Int(NetMessage.PROP_HEADER_STATUS, 0);
        }

        /// <summary>The framed bytes, as NetworkSend frames the client's own requests.</summary>
        public static byte[] Frame(Body body) {
            var req = (NetRequest)netRequest.Invoke(new object[] { null, body.ToArray() });
            return NetworkSend.CreateSendBytes(req);
        }

        /// <summary>Decodes one unframed message (a chat datagram); null when it is no message.</summary>
        public static MsgDecode Decode(byte[] data, int length) {
            var memory = new MemoryStream(data, 0, length);
            var reader = new WagBinaryReader(memory);
            var decode = new MsgDecode();
            return decode.decode(memory, reader, 0, length) ? decode : null;
        }
    }
}
