// Small working replacement of the Playblack library, written from its callers in src/: the
// signals (CSP) that wire a scene's objects together, outputs to inputs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Playblack.Csp;
using UnityEngine;

namespace Playblack.Csp
{
    /// <summary>Marks a method as the input of that name; with WithParameter it takes the link's parameter.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class InputFunc : Attribute
    {
        public InputFunc(string name) { Name = name; }

        public string Name { get; }
        public bool WithParameter { get; set; }
        public string DisplayName { get; set; }
    }

    /// <summary>Names the outputs that a component fires.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OutputAware : Attribute
    {
        public OutputAware(params string[] outputs) { }
    }

    /// <summary>One link that a scene sets: when the output fires, the target's input is called.</summary>
    public class SignalLink
    {
        public string output;
        public GameObject target;
        public string input;
        public string parameter;
    }

    /// <summary>Holds the links of its object and carries out the outputs fired there.</summary>
    public class SignalProcessor : MonoBehaviour
    {
        public List<SignalLink> links = new List<SignalLink>();

        public void Fire(string output)
        {
            foreach (var link in links.Where(l => l.output == output && l.target).ToArray())
                foreach (var component in link.target.GetComponents<MonoBehaviour>())
                    foreach (var method in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    {
                        var input = method.GetCustomAttribute<InputFunc>();
                        if (input != null && input.Name == link.input)
                            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, input.WithParameter ? new object[] { link.parameter } : null, null);
                    }
        }
    }
}

namespace Playblack.Extensions
{
    public static class SignalExtensions
    {
        /// <summary>Hands the output to the SignalProcessor on the same object; without one nothing happens.</summary>
        public static void FireOutput(this MonoBehaviour source, string output)
        {
            var processor = source.GetComponent<SignalProcessor>();
            if (processor != null)
                processor.Fire(output);
        }
    }
}

namespace Playblack.Extensions.Common
{
}
