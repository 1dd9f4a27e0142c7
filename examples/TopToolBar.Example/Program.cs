/*
 * Drives the toolbar model from the console, with one Host object serving as node navigator,
 * navigation manager, plugin helper and dispatcher. The five panel-visibility mediator commands
 * are bound first. Next, twenty-eight model events each get a printing handler, and Initialize
 * pushes the starting state. Only then are the command-line words replayed. A console process has
 * no SynchronizationContext, so each publish runs its subscribers before returning and the output
 * appears in call order.
 */
using System;
using System.Threading.Tasks;
using Common.Core;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events.Navigation;
using Common.Infrastructure.Events.PanelsVisibility;
using Common.Infrastructure.Interfaces.Managers;
using Common.Infrastructure.Mediators;
using Common.Plugin;
using Luminar.DAM.Core.Interfaces;
using Luminar4.TopToolBar.Models;
using Prism.Events;

// Plays the host program: creates the toolbar model, prints each of its events, and turns each
// command-line word into a screen navigation or a right-panel button click.
var eventAggregator = new EventAggregator();
// Implements all four host interfaces, so the same object goes three times to the constructor and
// once to Initialize.
var host = new Host();

// Container.Instance is a single static, so these are the very command objects the model reaches
// through the same container.
var panels = CommandMediatorContainer.Instance.GetMediator<ICommonCommandMediatorContainer>().PanelsVisibilityCommands;
// Execute does nothing while ActionExecute is null, so binding the panels before the model exists
// means any command it runs from the start reaches a panel.
HostPanel<PresetsPanelVisibilityChanged>(panels.PresetsPanelVisibilityChange);
HostPanel<RightPanelVisibilityChanged>(panels.RightPanelVisibilityChange);
HostPanel<SearchDialogVisibilityChanged>(panels.SearchDialogVisibilityChange);
HostPanel<LeftPanelVisibilityChanged>(panels.LeftPanelVisibilityChange);
HostPanel<ImageAttributesPanelVisibilityChanged>(panels.ImageAttributesPanelVisibilityChange);

// The dispatcher is not given here; it arrives through Initialize.
var model = new TopToolbarEnabledModel(host, host, host, eventAggregator);
// These events carry no value, so each handler asks the matching getter for the current answer and
// prints that.
model.SharePopupCanExecuteAction += () => Print(nameof(model.SharePopupCanExecuteAction), model.GetIsSharePopupCanExecute());
model.ZoomCanExecuteAction += () => Print(nameof(model.ZoomCanExecuteAction), model.GetIsZoomCanExecute());
model.ZoomInCanExecuteAction += () => Print(nameof(model.ZoomInCanExecuteAction), model.GetIsZoomInCanExecute());
model.ZoomOutCanExecuteAction += () => Print(nameof(model.ZoomOutCanExecuteAction), model.GetIsZoomOutCanExecute());
model.ImageCompareCanExecuteAction += () => Print(nameof(model.ImageCompareCanExecuteAction), model.GetIsImageCompareCanExecute());
model.ImageQuickCompareCanExecuteAction += () => Print(nameof(model.ImageQuickCompareCanExecuteAction), model.GetIsImageQuickCompareCanExecute());
model.HistoryCanExecuteAction += () => Print(nameof(model.HistoryCanExecuteAction), model.GetIsHistoryCanExecute());
model.PresetsEnabledChanged += () => Print(nameof(model.PresetsEnabledChanged), model.GetPresetsCommandCanExecute());
model.CropIsCheckedChanged += () => Print(nameof(model.CropIsCheckedChanged), model.GetIsCropCanExecute());
// These events carry their new value, which is printed as is; enum values print by name.
model.CatalogNavigationEnabledChanged += value => Print(nameof(model.CatalogNavigationEnabledChanged), value);
model.QuickPreviewVisibilityChangedAction += value => Print(nameof(model.QuickPreviewVisibilityChangedAction), value);
model.ImageCompareVisibilityChangedAction += value => Print(nameof(model.ImageCompareVisibilityChangedAction), value);
model.LeftPanelVisibilityChangedAction += value => Print(nameof(model.LeftPanelVisibilityChangedAction), value);
model.RightPanelVisibilityChangedAction += value => Print(nameof(model.RightPanelVisibilityChangedAction), value);
model.ImageAttributesPanelVisibilityChangedAction += value => Print(nameof(model.ImageAttributesPanelVisibilityChangedAction), value);
model.PanelsViewButtonVisibilityChangedAction += value => Print(nameof(model.PanelsViewButtonVisibilityChangedAction), value);
model.CropButtonVisibilityChangedAction += value => Print(nameof(model.CropButtonVisibilityChangedAction), value);
model.PresetsVisibilityChangedAction += value => Print(nameof(model.PresetsVisibilityChangedAction), value);
model.PresetsPanelVisibilityChangedAction += value => Print(nameof(model.PresetsPanelVisibilityChangedAction), value);
model.ToolsVisibilityChanged += value => Print(nameof(model.ToolsVisibilityChanged), value);
model.RightPanelModeButtonsEnabledChanged += value => Print(nameof(model.RightPanelModeButtonsEnabledChanged), value);
model.LibraryButtonEnabledChanged += value => Print(nameof(model.LibraryButtonEnabledChanged), value);
model.DevelopButtonEnabledChanged += value => Print(nameof(model.DevelopButtonEnabledChanged), value);
model.SearchButtonVisibilityChanged += value => Print(nameof(model.SearchButtonVisibilityChanged), value);
model.SearchVisibilityChanged += value => Print(nameof(model.SearchVisibilityChanged), value);
model.RightPanelViewChanged += value => Print(nameof(model.RightPanelViewChanged), value);
model.ViewModuleChanged += value => Print(nameof(model.ViewModuleChanged), value);
model.ShareVisibilityChanged += value => Print(nameof(model.ShareVisibilityChanged), value);
// Comes after the subscriptions so the state it pushes is printed: Host.InvokeAsync runs the
// action inline, so the initial values print before any word is read.
model.Initialize(host);

foreach (var word in args)
{
    Console.WriteLine($"> {word}");
    // Enum.TryParse also accepts numbers, so "5" parses to EditPanelImageView; its name differs
    // from the word, so "5" falls through and prints as unknown. The parse is case-sensitive, so
    // "zoomedit" is not a screen.
    if (Enum.TryParse(word, out NavigationToViewEnum view) && view.ToString() == word)
    {
        // Set before publishing, so a subscriber asking GetCurrentModule during the publish sees
        // the new screen.
        host.CurrentModule = view;
        eventAggregator.GetEvent<NavigationToModuleEvent>().Publish(view);
    }
    else if (word == "library")
    {
        // The lowercase words press the right-panel buttons, each passed as checked.
        model.LibraryIsCheckedChanged(true);
    }
    else if (word == "develop")
    {
        model.DevelopIsCheckedChanged(true);
    }
    else if (word == "info")
    {
        model.InfoIsCheckedChanged(true);
    }
    else
    {
        Console.WriteLine($"unknown: {word}");
    }
}

// The host's panel: the command flips its visibility and announces it, as the real panel would.
void HostPanel<TVisibilityEvent>(MediatorCommand visibilityCommand) where TVisibilityEvent : PubSubEvent<bool>, new()
{
    // Each call gets its own flag, captured by the closure and starting hidden, so the first run
    // publishes true, the second false, and so on.
    var isVisible = false;
    visibilityCommand.ActionExecute = () =>
    {
        isVisible = !isVisible;
        // Published on the same aggregator the model was built with, which is how the model hears
        // the panel's new state.
        eventAggregator.GetEvent<TVisibilityEvent>().Publish(isVisible);
    };
}

// Static local function; the value is boxed, so bools print True or False and enums print their
// names.
static void Print(string eventName, object value)
{
    Console.WriteLine($"  {eventName}: {value}");
}

/// <summary>
/// The host's services: a node that is not the trash, the current screen, no plugin mode, and a
/// dispatcher that runs the action at once.
/// </summary>
internal class Host : INodeNavigator, INavigationManager, IPluginHelper, IDispatcher
{
    /// <summary>
    /// Starts at StartScreen, the screen the model sees until a word navigates.
    /// </summary>
    public NavigationToViewEnum CurrentModule { get; set; } = NavigationToViewEnum.StartScreen;

    /// <summary>
    /// Fixed answers: no node is the trash and no plugin mode applies.
    /// </summary>
    public bool IsCurrentNodeTrash => false;

    public bool IsPluginMode => false;

    public bool IsPhotoshopPlugin() => false;

    public NavigationToViewEnum GetCurrentModule() => CurrentModule;

    /// <summary>
    /// Runs the action inline on the caller's thread and returns a completed task; an exception
    /// from the action is thrown to the caller instead of being stored in the task.
    /// </summary>
    public Task InvokeAsync(Action action)
    {
        action();
        return Task.CompletedTask;
    }
}
