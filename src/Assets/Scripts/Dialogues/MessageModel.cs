/*
 * Describes the "Display Message" leaf for the behaviour-tree editor and creates a
 * MessageExecution bound to this model when the tree is executed. The formatting hint renders each
 * node as its speaker followed by its message.
 */
using Playblack.Sequencer;
using Playblack.BehaviourTree.Execution.Core;
using Playblack.BehaviourTree.Execution.Task.Leaf;
using Playblack.BehaviourTree.Model.Core;
using Playblack.BehaviourTree.Model.Task.Leaf;
using Playblack.BehaviourTree;

namespace Assets.Scripts.Dialogues
{
    [ModelDataDescriptor("Display Message", DescriptorType.Leaf, 0, typeof(MessageExecution))]
    [CodeViewFormattingHint("{Speaker}: {Message}")]
    public class MessageModel : ModelAction
    {
        public override ExecutionTask CreateExecutor(IBTExecutor btExecutor, ExecutionTask parent)
        {
            return new MessageExecution(this, btExecutor, parent);
        }
    }
}
