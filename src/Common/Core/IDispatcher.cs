/*
 * Lets the model hand actions to the host to run.
 */
using System;
using System.Threading.Tasks;

namespace Common.Core
{
    public interface IDispatcher
    {
        Task InvokeAsync(Action action);
    }
}
