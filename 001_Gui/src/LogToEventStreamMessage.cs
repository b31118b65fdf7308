using System.Collections;
using Bigpoint.Core.Mvc.Messaging;

/// <summary>
/// A tracking event for the EventStream: its name, then attribute names each followed by its value.
/// </summary>
public class LogToEventStreamMessage : IMessage<Message>
{
    public LogToEventStreamMessage(string eventName, params object[] attributes)
    {
        Hashtable data = new Hashtable();
        data["event"] = eventName;
        for (int i = 0; i + 1 < attributes.Length; i += 2)
        {
            data[attributes[i]] = attributes[i + 1];
        }
        Data = data;
    }

    public Message Id
    {
        get { return Message.LogToEventStream; }
    }

    public object Data { get; set; }
}
