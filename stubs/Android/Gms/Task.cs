// Stand-in for the Google Play services task (Android.Gms.Tasks.Task) and the await support of its
// .NET binding (Android.Gms.Extensions): a task that is complete when it is made.
using System.Runtime.CompilerServices;

namespace Android.Gms.Tasks
{
    public class Task
    {
        internal Task(Java.Lang.Object result)
        {
            Result = result;
        }

        public Java.Lang.Object Result { get; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task)
        {
            return System.Threading.Tasks.Task.FromResult(task.Result).GetAwaiter();
        }
    }
}
