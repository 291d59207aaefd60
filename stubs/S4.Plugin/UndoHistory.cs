// Stand-in for the S4 host: its undo history, which keeps the restore points it is given.
using System.Collections.Generic;

namespace S4.Plugin.UndoHistory
{
    public interface IUndoHistory
    {
        void CreateRestorePoint(string name, string description);
    }

    public class UndoHistory : IUndoHistory
    {
        public List<string> RestorePoints { get; } = new List<string>();

        public void CreateRestorePoint(string name, string description)
        {
            RestorePoints.Add(name + ": " + description);
        }
    }
}
