/*
 * Carries one dialogue line, its speaker, a write speed and an optional completion callback as an
 * event payload. Values are set only in the constructors and can't change afterward.
 */
using Playblack.EventSystem.Events;
using System;

namespace Assets.Scripts.Dialogues
{
    public class MessageEvent : Event<MessageEvent>
    {
        public MessageEvent(string msg, string speaker, float writeSpeed, Action messageDone)
        {
            Message = msg;
            Speaker = speaker;
            OnMessageDone = messageDone;
            WriteSpeed = writeSpeed;
        }

        /// <summary>
        /// With this constructor OnMessageDone stays null, so nothing is notified when the message
        /// finishes.
        /// </summary>
        public MessageEvent(string msg, string speaker, float writeSpeed)
        {
            Message = msg;
            Speaker = speaker;
            WriteSpeed = writeSpeed;
        }

        /// <summary>
        /// Without an explicit speed, the write speed falls back to 2.5, and no completion callback
        /// is set.
        /// </summary>
        public MessageEvent(string msg, string speaker)
        {
            Message = msg;
            Speaker = speaker;
            WriteSpeed = 2.5f;
        }

        public string Message { get; private set; }

        public string Speaker { get; private set; }

        public float WriteSpeed { get; private set; }

        public Action OnMessageDone { get; private set; }
    }
}
