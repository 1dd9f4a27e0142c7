using System;
using System.Collections.Generic;

namespace Common.Infrastructure.Mediators
{
    /// <summary>
    /// The one app-wide container of command mediators, each held under its type.
    /// </summary>
    public class CommandMediatorContainer
    {
        public static CommandMediatorContainer Instance { get; } = new CommandMediatorContainer();

        private readonly Dictionary<Type, object> _mediators = new Dictionary<Type, object>
        {
            [typeof(ICommonCommandMediatorContainer)] = new CommonCommandMediatorContainer()
        };

        public T GetMediator<T>()
        {
            return (T)_mediators[typeof(T)];
        }
    }
}
