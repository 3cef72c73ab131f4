/*
 * Declares the TaskType list dimension. Its second base argument, TaskCategory, differs from the
 * dimension name.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class TaskType : ListDimensionSpecification
        {
            public TaskType()
                : base("TaskType", "TaskCategory")
            {
            }
        }
    }
}
