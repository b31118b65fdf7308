/*
 * Holds everything needed to display one queued message box: its kind, title and texts, button
 * labels, help-screen kind, lifetime, card, image path and the callback that receives the pressed
 * action. ToString puts these fields into one line of text.
 */
using Bigpoint.Core.Mvc.Messaging;
using System;

// ReSharper disable InconsistentNaming
namespace MessageBox
{
    public struct BoxesStackItem
    {
        public MessageBoxType msgBoxType;

        public string titleText;

        public bool showOk;

        public string okButtonName;

        public string cancelButtonName;

        public string mainText;

        public string extText;

        public HelpScreenType helpType;

        public uint TimeToLive;

        public Card card;

        public string extraImage;

        public Action<MessageBoxActionType> onPressed;

        /// <summary>
        /// Lists every field except showOk.
        /// </summary>
        public override string ToString()
        {
            return string.Format("MsgBoxType: {0}, TitleText: {1}, OkButtonName: {2}, CancelButtonName: {3}, MainText: {4}, ExtText: {5}, HelpType: {6}, TimeToLive: {7}, Card: {8}, ExtraImage: {9}, OnPressed: {10}",
                msgBoxType, titleText, okButtonName, cancelButtonName, mainText, extText, helpType, TimeToLive, card, extraImage, onPressed);
        }
    }
}
