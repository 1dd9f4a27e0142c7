using System;

namespace Common.Infrastructure.Mediators
{
    /// <summary>
    /// A command shared between the toolbar, which sets when it can run, and the owner of the
    /// panel or content, which sets what it does.
    /// </summary>
    public class MediatorCommand
    {
        public Func<bool> FunctionCanExecute { get; set; }

        public Action ActionExecute { get; set; }

        public bool CanExecute()
        {
            return FunctionCanExecute?.Invoke() ?? true;
        }

        public void Execute()
        {
            if (CanExecute())
            {
                ActionExecute?.Invoke();
            }
        }
    }
}
