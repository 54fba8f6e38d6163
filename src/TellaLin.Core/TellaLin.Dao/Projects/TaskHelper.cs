/*
 * Builds one new task list from two, sorting each input by description and inserting a "-"
 * separator task only when both inputs are non-empty.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Projects;

namespace TellaLin.Dao.Projects
{
    public class TaskHelper
    {
        public static List<ITask> Connect(List<ITask> list1, List<ITask> list2)
        {
            // Sorts the caller's lists in place; a null or empty description compares equal to any
            // task.
            list1.Sort((t1, t2) => !string.IsNullOrEmpty(t1.Description) && !string.IsNullOrEmpty(t2.Description) ? t1.Description.CompareTo(t2.Description) : 0);
            list2.Sort((t1, t2) => !string.IsNullOrEmpty(t1.Description) && !string.IsNullOrEmpty(t2.Description) ? t1.Description.CompareTo(t2.Description) : 0);

            // If either side is empty, a copy of the other comes back with no separator, so both
            // empty gives an empty list.
            if (!list1.GetEnumerator().MoveNext())
            {
                return new List<ITask>(list2);
            }
            if (!list2.GetEnumerator().MoveNext())
            {
                return new List<ITask>(list1);
            }

            // Separator entry, e.g. [b,a] and [c] give [a,b,-,c].
            var dash = new TaskStub();
            dash.Id = Guid.Empty;
            dash.Description = "-";

            var newList = new List<ITask>();
            newList.AddRange(list1);
            newList.Add(dash);
            newList.AddRange(list2);

            return newList;
        }
    }
}
