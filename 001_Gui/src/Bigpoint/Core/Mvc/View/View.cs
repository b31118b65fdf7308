/*
 * A base for views that receive only the message ids they registered through AddMessageInterest,
 * which are kept in a set, so adding an id twice has no effect. SendMessage forwards through the
 * owning facade, so it needs the view to be attached, because OwnerFacade is null while the view
 * is detached.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;

namespace Bigpoint.Core.Mvc.View
{
    public abstract class View<T>
    {
        public const string NAME = "View";

        private readonly HashSet<T> messageInterests = new HashSet<T>();

        protected View(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        // Set by the facade while the view is attached, null otherwise.
        public Facade.Facade<T> OwnerFacade { get; internal set; }

        public virtual void OnAfterAttach()
        {
        }

        public virtual void OnBeforeDetach()
        {
        }

        public abstract void ReceiveMessage(IMessage<T> message);

        public bool IsInterestedIn(T id)
        {
            return messageInterests.Contains(id);
        }

        protected void AddMessageInterest(T id)
        {
            messageInterests.Add(id);
        }

        protected void SendMessage(T id, object data)
        {
            OwnerFacade.SendMessage(id, data);
        }
    }
}
