using Bigpoint.Core.Mvc.Messaging;

namespace Bigpoint.Core.Mvc.Controller
{
    public abstract class Action<T>
    {
        // Set by the facade when the action is registered.
        public Facade.Facade<T> OwnerFacade { get; internal set; }

        public abstract void Execute(IMessage<T> message);
    }
}
