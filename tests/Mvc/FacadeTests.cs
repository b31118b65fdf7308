/*
 * Exercises the generic Facade on its own, with no game session. A recording view and a recording
 * action show which messages reach which receiver. A view that detaches itself while handling a
 * message shows that detaching stops delivery and clears both the facade's lookup and the view's
 * owner.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Facade;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using Xunit;

namespace Tests.Mvc
{
    public class FacadeTests
    {
        /// <summary>
        /// It adds its one interest in OnAfterAttach, so the interest is registered only after
        /// AttachView. On CancelAvatarChange it detaches itself from inside ReceiveMessage, which
        /// exercises a detach during dispatch.
        /// </summary>
        private class RecordingView : View<Message>
        {
            private readonly Message interest;
            public readonly List<IMessage<Message>> Received = new List<IMessage<Message>>();

            public RecordingView(string name, Message interest) : base(name)
            {
                this.interest = interest;
            }

            public override void OnAfterAttach()
            {
                AddMessageInterest(interest);
            }

            public override void ReceiveMessage(IMessage<Message> message)
            {
                Received.Add(message);
                if (message.Id == Message.CancelAvatarChange)
                {
                    OwnerFacade.DetachView(Name);
                }
            }
        }

        private class RecordingAction : Action<Message>
        {
            public readonly List<object> Executed = new List<object>();

            /// <summary>
            /// Records only the message's Data, in execution order.
            /// </summary>
            public override void Execute(IMessage<Message> message)
            {
                Executed.Add(message.Data);
            }
        }

        [Fact]
        public void SendMessageReachesOnlyInterestedViewsAndTheActionRegisteredForIt()
        {
            Facade<Message> facade = new Facade<Message>();
            RecordingView levelView = new RecordingView("LevelView", Message.LevelLoaded);
            RecordingView shopView = new RecordingView("ShopView", Message.ShopSellJunk);
            RecordingAction action = new RecordingAction();
            facade.AttachView(levelView);
            facade.AttachView(shopView);
            facade.RegisterAction(Message.LevelLoaded, action);

            facade.SendMessage(Message.LevelLoaded, "level");
            // No view is interested in LoadNewLevel and no action is registered for it, so nothing
            // may record it.
            facade.SendMessage(Message.LoadNewLevel, "other");

            Assert.Single(levelView.Received);
            Assert.Equal(Message.LevelLoaded, levelView.Received[0].Id);
            Assert.Equal("level", levelView.Received[0].Data);
            Assert.Empty(shopView.Received);
            Assert.Equal(new object[] { "level" }, action.Executed);
        }

        [Fact]
        public void ViewDetachingItselfGetsNoFurtherMessagesAndCannotBeFetched()
        {
            Facade<Message> facade = new Facade<Message>();
            RecordingView view = new RecordingView("AvatarView", Message.CancelAvatarChange);
            facade.AttachView(view);

            // The message is sent twice. The first delivery detaches the view, so the second must
            // find no listener, which is why exactly one message is expected.
            facade.SendMessage(Message.CancelAvatarChange);
            facade.SendMessage(Message.CancelAvatarChange);

            Assert.Single(view.Received);
            Assert.Null(facade.FetchView("AvatarView"));
            // Detaching also clears OwnerFacade, as well as removing the name from FetchView.
            Assert.Null(view.OwnerFacade);
        }
    }
}
