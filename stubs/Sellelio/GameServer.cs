// Stand-in for the game server: it keeps every request it receives, acknowledges a report by
// sending it back under its own command, gives each pay-order request a new order id, and answers
// an unknown command with an error reply. Command numbers follow the game's ENetWorkCommand.
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace Sellelio.Unity.Net.Client
{
    public static class GameServer
    {
        public const int ERROR = 1;
        public const int LAST_COMMAND = 48;
        public const int PAY_INIT = 45;

        public class Message
        {
            public int Command;
            public byte[] Body;
        }

        [ProtoContract]
        class Error
        {
            [ProtoMember(1)] public int code;
            [ProtoMember(2)] public string msg;
        }

        [ProtoContract]
        class PayOrder
        {
            [ProtoMember(1)] public string pid;
            [ProtoMember(2)] public int status;
            [ProtoMember(3)] public string orderid;
            [ProtoMember(4)] public string msg;
        }

        /// <summary>Every request received, in order.</summary>
        public static List<Message> Received = new List<Message>();
        static int orderCount_;

        public static List<Message> Handle(int command, byte[] body)
        {
            Received.Add(new Message { Command = command, Body = body });
            if (command < ERROR || command > LAST_COMMAND)
            {
                return Reply(ERROR, new Error { code = 404, msg = "unknown command " + command });
            }
            if (command == PAY_INIT)
            {
                PayOrder order = Serializer.Deserialize<PayOrder>(new MemoryStream(body));
                orderCount_++;
                return Reply(PAY_INIT, new PayOrder { pid = order.pid, status = 0, orderid = "order_" + orderCount_, msg = string.Empty });
            }
            return new List<Message> { new Message { Command = command, Body = body } };
        }

        static List<Message> Reply(int command, object message)
        {
            MemoryStream stream = new MemoryStream();
            Serializer.Serialize(stream, message);
            return new List<Message> { new Message { Command = command, Body = stream.ToArray() } };
        }
    }
}
