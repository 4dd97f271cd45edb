using System;
using System.IO;
using Sellelio.Unity.Net.Client;

/// <summary>
/// Owns the network client: requests go out through it, and its replies come back decoded by
/// CProtoBufferDecode to the listeners.
/// </summary>
public class CNetWorkManager
{
    private static CNetWorkManager instance_;
    private NetClient client_;

    public static CNetWorkManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new CNetWorkManager();
        }
        return instance_;
    }

    private CNetWorkManager()
    {
        client_ = new NetClient();
        client_.transform = new CProtoBufferDecode();
        client_.OnCommand += ISingleton<CNetWorkDataManager>.Instance().OnCommand;
    }

    public bool IsHaveNetWork()
    {
        return client_.IsConnected;
    }

    public void AddListener(Action<ICommand> listener)
    {
        client_.OnCommand += listener;
    }

    public void RemoveListener(Action<ICommand> listener)
    {
        client_.OnCommand -= listener;
    }

    /// <summary>
    /// Sends a protobuf message under a command.
    /// </summary>
    public void Send(ENetWorkCommand command, object message)
    {
        MemoryStream stream = new MemoryStream();
        ProtoBuf.Serializer.NonGeneric.Serialize(stream, message);
        client_.Send((int)command, stream.ToArray());
    }
}
