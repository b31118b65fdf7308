using System.Collections.Generic;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

namespace Bigpoint.Core.Mvc.Facade
{
    // Keeps the attached views, the registered actions and the data providers, and passes every
    // message to the views interested in its id and to the actions registered for it.
    public class Facade<T>
    {
        private readonly List<View<T>> views = new List<View<T>>();
        private readonly Dictionary<T, List<Action<T>>> actions = new Dictionary<T, List<Action<T>>>();
        private readonly Dictionary<string, IDataProvider> dataProviders = new Dictionary<string, IDataProvider>();

        public void AttachView(View<T> view)
        {
            // A view is attached once per name; attaching another under the same name replaces it.
            DetachView(view.Name);
            view.OwnerFacade = this;
            views.Add(view);
            view.OnAfterAttach();
        }

        public void DetachView(string name)
        {
            View<T> view = FetchView(name);
            if (view == null)
            {
                return;
            }
            view.OnBeforeDetach();
            views.Remove(view);
            view.OwnerFacade = null;
        }

        public View<T> FetchView(string name)
        {
            return views.Find(view => view.Name == name);
        }

        public void RegisterAction(T id, Action<T> action)
        {
            List<Action<T>> registered;
            if (!actions.TryGetValue(id, out registered))
            {
                registered = new List<Action<T>>();
                actions.Add(id, registered);
            }
            action.OwnerFacade = this;
            registered.Add(action);
        }

        public void AddDataProvider(string name, IDataProvider dataProvider)
        {
            dataProviders[name] = dataProvider;
        }

        public IDataProvider FetchDataProvider(string name)
        {
            IDataProvider dataProvider;
            dataProviders.TryGetValue(name, out dataProvider);
            return dataProvider;
        }

        public void SendMessage(T id)
        {
            SendMessage(new Message(id, null));
        }

        public void SendMessage(T id, object data)
        {
            SendMessage(new Message(id, data));
        }

        public void SendMessage(IMessage<T> message)
        {
            // Copies, because a receiver may attach or detach views and register actions meanwhile.
            foreach (View<T> view in views.ToArray())
            {
                if (view.OwnerFacade == this && view.IsInterestedIn(message.Id))
                {
                    Deliver(message, view.Name, () => view.ReceiveMessage(message));
                }
            }
            List<Action<T>> registered;
            if (actions.TryGetValue(message.Id, out registered))
            {
                foreach (Action<T> action in registered.ToArray())
                {
                    Deliver(message, action.GetType().Name, () => action.Execute(message));
                }
            }
        }

        // One receiver failing is logged and does not keep the message from the others.
        private static void Deliver(IMessage<T> message, string receiver, System.Action deliver)
        {
            try
            {
                deliver();
            }
            catch (System.Exception e)
            {
                Debug.LogError(receiver + " failed on " + message.Id + ": " + e);
            }
        }

        private class Message : IMessage<T>
        {
            public Message(T id, object data)
            {
                Id = id;
                Data = data;
            }

            public T Id { get; private set; }

            public object Data { get; set; }
        }
    }
}
