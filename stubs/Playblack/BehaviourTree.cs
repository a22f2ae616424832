// Small working replacement of the Playblack library, written from its callers in src/: behaviour
// tree models that hold the values set for their fields, the executions they create, and one
// executor component that runs a tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Playblack.BehaviourTree;
using Playblack.BehaviourTree.Execution.Core;
using Playblack.BehaviourTree.Model.Core;
using UnityEngine;

namespace Playblack.BehaviourTree
{
    public enum ValueType { SingleLineText, MultiLineText, Number, Bool }

    public enum DescriptorType { Leaf }

    /// <summary>A field of an execution filled from the model's value of that name, else from the default.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FieldDefinition : Attribute
    {
        public FieldDefinition(string name, ValueType type, string defaultValue = null)
        {
            Name = name;
            Type = type;
            DefaultValue = defaultValue;
        }

        public string Name { get; }
        public ValueType Type { get; }
        public string DefaultValue { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ModelDataDescriptor : Attribute
    {
        public ModelDataDescriptor(string name, DescriptorType type, int maxChildren, Type executionType) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CodeViewFormattingHint : Attribute
    {
        public CodeViewFormattingHint(string format) { }
    }
}

namespace Playblack.BehaviourTree.Model.Core
{
    public class DataContext { }

    /// <summary>A node of a tree: the values set for its fields, by field name.</summary>
    public abstract class ModelTask
    {
        public Dictionary<string, string> values = new Dictionary<string, string>();

        public abstract ExecutionTask CreateExecutor(IBTExecutor btExecutor, ExecutionTask parent);
    }
}

namespace Playblack.BehaviourTree.Model.Task.Leaf
{
    public abstract class ModelAction : ModelTask { }
}

namespace Playblack.BehaviourTree.Execution.Core
{
    public enum TaskStatus { RUNNING, SUCCEEDED }

    public interface IBTExecutor { }

    public abstract class ExecutionTask
    {
        protected ExecutionTask(ModelTask model, IBTExecutor executor, ExecutionTask parent)
        {
            for (Type type = GetType(); type != typeof(ExecutionTask); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var definition = field.GetCustomAttribute<FieldDefinition>();
                    if (definition == null)
                        continue;
                    string value = model.values.TryGetValue(definition.Name, out string set) ? set : definition.DefaultValue;
                    if (value == null)
                        continue;
                    if (definition.Type == ValueType.Number)
                        field.SetValue(this, Convert.ChangeType(float.Parse(value, CultureInfo.InvariantCulture), field.FieldType));
                    else if (definition.Type == ValueType.Bool)
                        field.SetValue(this, bool.Parse(value));
                    else
                        field.SetValue(this, value);
                }
        }

        public void Spawn() => InternalSpawn();

        public TaskStatus Tick() => InternalTick();

        protected abstract void InternalSpawn();
        protected abstract TaskStatus InternalTick();
        protected abstract void InternalTerminate();
        protected abstract void RestoreState(DataContext context);
        protected abstract DataContext StoreState();
        protected abstract DataContext StoreTerminationState();
    }
}

namespace Playblack.BehaviourTree.Execution.Task.Leaf
{
    public abstract class ExecutionAction : ExecutionTask
    {
        protected ExecutionAction(ModelTask model, IBTExecutor executor, ExecutionTask parent) : base(model, executor, parent) { }
    }
}

namespace Playblack.Sequencer
{
    /// <summary>Runs the tree of its root model: each Update ticks the execution until it no longer answers RUNNING.</summary>
    public class SequenceExecutor : MonoBehaviour, IBTExecutor
    {
        public ModelTask rootModel;
        ExecutionTask execution;

        public TaskStatus status { get; private set; }

        void Update()
        {
            if (execution == null)
            {
                execution = rootModel.CreateExecutor(this, null);
                execution.Spawn();
            }
            else if (status != TaskStatus.RUNNING)
            {
                return;
            }
            status = execution.Tick();
        }
    }
}
