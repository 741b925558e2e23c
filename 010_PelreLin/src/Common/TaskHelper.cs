namespace PelreLin.Common
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Threading;

    public class TaskHelper
    {
        public static Dispatcher UiDispather { get; set; }

        /// <summary>
        /// Run a task synchronous.
        /// </summary>
        /// <param name="task">Task</param>
        /// <param name="token">Token</param>
        /// <remarks>
        /// If you want to try, in Windows 7 you WaitAll/Task.Wait does never encounter a task which is not yet started and therefore an exception will occur.
        /// Fix: simply start the task before using the Wait()
        /// <see href="https://connect.microsoft.com/VisualStudio/feedback/details/651992/waitall-fails-randomly-on-tasks-in-task-created-state-only-under-win7-programs-run-as-admin-and-const-task-callback?searchID=403377a0-e99a-415b-81a2-00769eaa06bf"/>
        /// </remarks>
        public static void RunSync(Task task, CancellationToken token)
        {
            // A cancelled token returns before the task is started, so a task still in the Created
            // state is never run.
            if (token.IsCancellationRequested)
            {
                return;
            } // if

            // Only a task still in the Created state is started; Start on a task that is already
            // scheduled or running would throw.
            if (task.Status == TaskStatus.Created) task.Start();

            if (task.IsCompleted == false)
            {
                // Wait rethrows a faulted or cancelled task's failure as an AggregateException to
                // the caller.
                task.Wait();
            } // if
        } // RunSync

        /// <summary>
        /// Run task in sync
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="task">Task</param>
        /// <param name="token">Token</param>
        /// <returns>Result</returns>
        /// <remarks>
        /// If you want to try, in Windows 7 you WaitAll/Task.Wait does never encounter a task which is not yet started and therefore an exception will occur.
        /// Fix: simply start the task before using the Wait()
        /// <see href="https://connect.microsoft.com/VisualStudio/feedback/details/651992/waitall-fails-randomly-on-tasks-in-task-created-state-only-under-win7-programs-run-as-admin-and-const-task-callback?searchID=403377a0-e99a-415b-81a2-00769eaa06bf"/>
        /// </remarks>
        public static T RunSync<T>(Task<T> task, CancellationToken token)
        {
          if (token.IsCancellationRequested)
          {
            return default(T);
          } // if
          if (task.Status == TaskStatus.Created) task.Start();
          if (task.IsCompleted == false)
          {
            task.Wait();
          } // if
          // A canceled or faulted task yields default(T) instead of throwing through Result, so a
          // null or zero result can mean either failure or a genuine value.
          return ((task.IsCanceled == true) || (task.IsFaulted == true)) ? (default(T)) : (task.Result);
        } // RunSync

        public static Object RunInUiThreadSync(Delegate d, params Object[] args)
        {
            // Falls back to the application dispatcher when none was assigned; that requires a
            // running WPF Application.
            Dispatcher dispatcher = UiDispather ?? System.Windows.Application.Current.Dispatcher;
            // Invoking directly on the UI thread avoids a dispatcher round trip; exceptions then
            // arrive wrapped in TargetInvocationException by DynamicInvoke.
            if (dispatcher.Thread == System.Threading.Thread.CurrentThread)
            {
                return d.DynamicInvoke(args);
            } // if
            return dispatcher.Invoke(d, DispatcherPriority.Normal, args);
        } // RunInUiThreadSync
    } // TaskHelper
} // PelreLin.Common
