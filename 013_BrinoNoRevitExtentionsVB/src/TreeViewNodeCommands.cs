using System.Collections.Generic;

namespace BrinoNo.Revit.Extentions.VB
{
    public enum TreeViewNodeCommandType
    {
        Filter,
        GetChildFields,
        ShowChildFieldsData
    }

    /// <summary>
    /// One thing a tree node does when it is expanded or selected, with its argument.
    /// </summary>
    public class TreeViewNodeCommand
    {
        public TreeViewNodeCommand(TreeViewNodeCommandType type, object value)
        {
            Type = type;
            Value = value;
        }

        public TreeViewNodeCommandType Type { get; }

        public object Value { get; }
    }

    /// <summary>
    /// The commands a tree node carries in its Tag, at most one of each type.
    /// </summary>
    public class TreeViewNodeCommands
    {
        public TreeViewNodeCommands(TreeViewNodeCommandType type, ref object value)
        {
            AddCommand(type, ref value);
        }

        public List<TreeViewNodeCommand> Commands { get; } = new List<TreeViewNodeCommand>();

        public void AddCommand(TreeViewNodeCommandType type, ref object value)
        {
            Commands.RemoveAll(c => c.Type == type);
            Commands.Add(new TreeViewNodeCommand(type, value));
        }

        public TreeViewNodeCommand GetCommand(TreeViewNodeCommandType type)
        {
            return Commands.Find(c => c.Type == type);
        }

        public void RemoveCommand(TreeViewNodeCommand command)
        {
            Commands.Remove(command);
        }
    }
}
