// Stand-in for the input library (InControl), which can't be had here: an action the host presses
// and names the bindings of, and the two-axis action behind a stick, whose value the host sets.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public class BindingSource
    {
        public string Name { get; set; }
    }

    public class PlayerAction
    {
        public bool IsPressed { get; set; }
        public List<BindingSource> UnfilteredBindings { get; } = new List<BindingSource>();

        public static implicit operator bool(PlayerAction action) => action.IsPressed;
    }

    public class PlayerTwoAxisAction
    {
        public Vector2 Value { get; set; }
    }
}
