/*
 * Carries a new binding under Message.ChangeInputBinding. Data is the same binding, and setting
 * Data casts to IInputBinding, which throws on any other type.
 */
using Bigpoint.Core.Mvc.Messaging;

public class InputBindingChangeMessage : IMessage<Message>
{
    public InputBindingChangeMessage(IInputBinding bindingNew)
    {
        BindingNew = bindingNew;
    }

    public Message Id
    {
        get { return Message.ChangeInputBinding; }
    }

    public IInputBinding BindingNew { get; private set; }

    public object Data
    {
        get { return BindingNew; }
        set { BindingNew = (IInputBinding)value; }
    }
}
