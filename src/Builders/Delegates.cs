using ReadyShipper.Model;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Builders
{
    /// <summary>
    /// Async forEach delegate(ref use: some method, that we should call for each item async.)
    /// </summary>
    /// <typeparam name="T">type of item</typeparam>
    /// <param name="index">index of item</param>
    /// <param name="value">value of item</param>
    /// <param name="cancelSource">Thread canceling source</param>
    /// <returns>Task</returns>
    public delegate Task ForEachActionAsync<T>(int index, T value, CancellationTokenSource cancelSource);

    /// <summary>
    /// ForEach delegate(ref use: some method, that we should call for each item.)
    /// </summary>
    /// <typeparam name="T">type of item</typeparam>
    /// <param name="index">index of item</param>
    /// <param name="value">value of item</param>
    /// <param name="cancelSource">Thread canceling source</param>
    public delegate void ForEachAction<T>(int index, T value, CancellationTokenSource cancelSource);

    /// <summary>
    /// ForEach delegate for faults
    /// </summary>
    /// <typeparam name="T">type of item</typeparam>
    /// <param name="index">index of item</param>
    /// <param name="value">value of item</param>
    public delegate void ForEachFailedAction<T>(int index, T value);
}
