using System;
using System.Threading;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Runs one action at a time: a call made while an action of the same guard still runs is
    /// skipped.
    /// </summary>
    public class SingleExecutionGuard
    {
        private int _isRunning;

        /// <summary>
        /// Runs the action unless another one of this guard is running.
        /// </summary>
        public void RunAction(Action action)
        {
            if (Interlocked.CompareExchange(ref _isRunning, 1, 0) != 0)
            {
                return;
            }

            try
            {
                action();
            }
            finally
            {
                Interlocked.Exchange(ref _isRunning, 0);
            }
        }

        /// <summary>
        /// Runs the asynchronous action unless another one of this guard is running.
        /// </summary>
        public async Task RunActionAsync(Func<Task> action)
        {
            if (Interlocked.CompareExchange(ref _isRunning, 1, 0) != 0)
            {
                return;
            }

            try
            {
                await action();
            }
            finally
            {
                Interlocked.Exchange(ref _isRunning, 0);
            }
        }
    }
}
