using System.Threading.Tasks;

namespace Common.Infrastructure.Tasks
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Fire and forget: the caller goes on without waiting for the task.
        /// </summary>
        public static void DontAwait(this Task task)
        {
        }
    }
}
