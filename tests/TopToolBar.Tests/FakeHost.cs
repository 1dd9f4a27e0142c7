/*
 * Test double for the four host services. Each answer is a settable property that a test changes
 * before publishing or navigating. The dispatcher counts its calls and runs each action at once.
 */
using System;
using System.Threading.Tasks;
using Common.Core;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Interfaces.Managers;
using Common.Plugin;
using Luminar.DAM.Core.Interfaces;

namespace TopToolBar.Tests
{
    /// <summary>
    /// The four services that the host hands to the model; the dispatcher runs the action at once.
    /// </summary>
    internal class FakeHost : INodeNavigator, INavigationManager, IPluginHelper, IDispatcher
    {
        public NavigationToViewEnum CurrentModule { get; set; } = NavigationToViewEnum.StartScreen;

        public bool IsCurrentNodeTrash { get; set; }

        public bool IsPluginMode { get; set; }

        public bool IsPhotoshop { get; set; }

        /// <summary>
        /// Incremented before the action runs, so a call still counts if its action throws.
        /// </summary>
        public int DispatchedCount { get; private set; }

        public bool IsPhotoshopPlugin() => IsPhotoshop;

        public NavigationToViewEnum GetCurrentModule() => CurrentModule;

        public Task InvokeAsync(Action action)
        {
            DispatchedCount++;
            action();
            return Task.CompletedTask;
        }
    }
}
