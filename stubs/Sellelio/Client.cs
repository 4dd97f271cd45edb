// Stand-in for the Sellelio network client. Its transport is in-process: each request goes to the
// game-server stand-in (GameServer), and each reply's command number and bytes pass through the
// registered ProtobufTransform, whose command is handed to the listeners.
using System;
using System.IO;

namespace Sellelio.Unity.Net.Client
{
    public interface ICommand
    {
        string Name { get; }
        object Data { get; }
    }

    public class ProtobufCommand : ICommand
    {
        public ProtobufCommand(string name, object data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; private set; }
        public object Data { get; private set; }
    }

    /// <summary>Turns a reply's command number and bytes into a command.</summary>
    public interface ProtobufTransform
    {
        ICommand Transform(int hashcodeCommand, Stream stream);
    }

    public class NetClient
    {
        public ProtobufTransform transform;
        public event Action<ICommand> OnCommand;

        public bool IsConnected { get { return true; } }

        /// <summary>Sends a request; the server's replies arrive before this returns.</summary>
        public void Send(int command, byte[] body)
        {
            foreach (GameServer.Message reply in GameServer.Handle(command, body))
            {
                ICommand received = transform.Transform(reply.Command, new MemoryStream(reply.Body));
                if (OnCommand != null) OnCommand(received);
            }
        }
    }
}
