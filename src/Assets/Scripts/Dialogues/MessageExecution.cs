/*
 * Behaviour-tree leaf that raises a MessageEvent built from its editor-configured fields on its
 * first tick. It then either succeeds at once or, when blocking, keeps running until the event's
 * completion callback clears isRunning. It keeps no persisted state: StoreState and
 * StoreTerminationState return null and RestoreState does nothing.
 */
using System;
using Playblack.BehaviourTree;
using Playblack.BehaviourTree.Execution.Core;
using Playblack.BehaviourTree.Execution.Task.Leaf;
using Playblack.BehaviourTree.Model.Core;

namespace Assets.Scripts.Dialogues
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class MessageExecution : ExecutionAction
    {
        [FieldDefinition("Speaker", Playblack.BehaviourTree.ValueType.SingleLineText)]
        private string speaker;

        [FieldDefinition("Message", Playblack.BehaviourTree.ValueType.MultiLineText, "Message")]
        private string message;

        [FieldDefinition("Write Speed", Playblack.BehaviourTree.ValueType.Number, "2.5")]
        private float writeSpeed;

        [FieldDefinition("Is Blocking", Playblack.BehaviourTree.ValueType.Bool, "False")]
        private bool blocking;

        /// <summary>
        /// isRunning is set when the message goes out and is cleared only by the callback handed to
        /// the event.
        /// </summary>
        private bool isRunning;
        /// <summary>
        /// messageSent keeps the event from being raised again on later ticks, even after isRunning
        /// drops back to false.
        /// </summary>
        private bool messageSent;

        public MessageExecution(MessageModel model, IBTExecutor executor, ExecutionTask parent) 
            : base(model, executor, parent)
        {
            
        }

        protected override void InternalSpawn()
        {
        }

        protected override TaskStatus InternalTick()
        {
            if (!isRunning && !messageSent)
            {
                new MessageEvent(message, speaker, writeSpeed, () => { isRunning = false; }).Call();
                isRunning = true;
                messageSent = true;

                UnityEngine.Debug.Log(message);
            }

            // A non-blocking message succeeds on the same tick it is sent. A blocking one returns
            // RUNNING each tick until the callback fires, then SUCCEEDED on the next tick.
            if (isRunning && blocking)
            {
                return TaskStatus.RUNNING;
            }

            return TaskStatus.SUCCEEDED;
        }

        protected override void InternalTerminate()
        {
        }

        protected override void RestoreState(DataContext context)
        {

        }

        protected override DataContext StoreState()
        {
            return null;
        }

        protected override DataContext StoreTerminationState()
        {
            return null;
        }
    }
}
