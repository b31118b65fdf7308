/*
 * A view always named "RecordingView" that subscribes to the messages given at construction and
 * keeps each one delivered, in arrival order. Tests attach it to the session's facade and detach
 * it by that name.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

namespace Tests
{
    // A view attached to the session's facade that keeps the messages it is interested in.
    public class RecordingView : View<Message>
    {
        private readonly Message[] interests;
        public readonly List<IMessage<Message>> Received = new List<IMessage<Message>>();

        public RecordingView(params Message[] interests) : base("RecordingView")
        {
            this.interests = interests;
        }

        /// <summary>
        /// Interests are added here rather than in the constructor, so they take effect only once
        /// the view is attached.
        /// </summary>
        public override void OnAfterAttach()
        {
            foreach (Message interest in interests)
            {
                AddMessageInterest(interest);
            }
        }

        public override void ReceiveMessage(IMessage<Message> message)
        {
            Received.Add(message);
        }
    }
}
