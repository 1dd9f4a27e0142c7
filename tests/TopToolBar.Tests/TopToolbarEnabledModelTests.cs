/*
 * Tests the toolbar model from outside: each test publishes Prism events or calls model methods,
 * then asserts the getters and the values the model raised. xUnit builds a fresh instance per
 * test, so host, aggregator and model are new each time. The mediator container and
 * ApplicationHelper are process-wide and carry over, so panel actions are rebound in the
 * constructor and permissions are reset in a finally block. Nullable locals start at null, so an
 * assertion can tell a never-raised event from a false value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events.Navigation;
using Common.Infrastructure.Events.PanelsVisibility;
using Common.Infrastructure.Events.TopToolbarEnabledEvents;
using Common.Infrastructure.Events.ZoomEvents;
using Common.Infrastructure.Helpers;
using Common.Infrastructure.Mediators;
using Luminar.DAM.Core.DAMEvents;
using Luminar.DAM.Core.DataModels;
using Luminar.DAM.Core.EventArgs;
using Luminar.DAM.Core.Models.Nodes;
using Luminar4.TopToolBar.Models;
using Prism.Events;
using Xunit;

// The mediator container and ApplicationHelper are app-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TopToolBar.Tests
{
    public class TopToolbarEnabledModelTests
    {
        /// <summary>
        /// Its properties are changed mid-test, then a navigation or publish makes the model read
        /// them again.
        /// </summary>
        private readonly FakeHost _host = new FakeHost();
        // Created off the test's SynchronizationContext, so handlers have run when Publish returns.
        private readonly EventAggregator _events = Task.Run(() => new EventAggregator()).Result;
        /// <summary>
        /// Counts how often each panel's command ran, keyed by its visibility event type.
        /// </summary>
        private readonly Dictionary<Type, int> _panelCommandRuns = new Dictionary<Type, int>();
        /// <summary>
        /// The same object in every test, since Instance is a single static.
        /// </summary>
        private readonly ICommonCommandMediatorContainer _mediator = CommandMediatorContainer.Instance.GetMediator<ICommonCommandMediatorContainer>();
        private readonly TopToolbarEnabledModel _model;

        public TopToolbarEnabledModelTests()
        {
            // Rebinds each shared panel command to this instance's closures; without this, a
            // command would still flip an earlier test's flag and publish on that test's
            // aggregator.
            var panels = _mediator.PanelsVisibilityCommands;
            HostPanel<PresetsPanelVisibilityChanged>(panels.PresetsPanelVisibilityChange);
            HostPanel<RightPanelVisibilityChanged>(panels.RightPanelVisibilityChange);
            HostPanel<SearchDialogVisibilityChanged>(panels.SearchDialogVisibilityChange);
            HostPanel<LeftPanelVisibilityChanged>(panels.LeftPanelVisibilityChange);
            HostPanel<ImageAttributesPanelVisibilityChanged>(panels.ImageAttributesPanelVisibilityChange);
            // Initialize is not called here, so tests see only what navigation and published
            // events produce unless they call it.
            _model = new TopToolbarEnabledModel(_host, _host, _host, _events);
        }

        // The host's panel: its command flips the visibility and publishes it.
        private void HostPanel<TVisibilityEvent>(MediatorCommand command) where TVisibilityEvent : PubSubEvent<bool>, new()
        {
            var isVisible = false;
            // Seeded with 0 because ++ on a Dictionary indexer reads first, and reading a missing
            // key throws KeyNotFoundException.
            _panelCommandRuns[typeof(TVisibilityEvent)] = 0;
            command.ActionExecute = () =>
            {
                _panelCommandRuns[typeof(TVisibilityEvent)]++;
                // Per-panel flag captured by the closure; it starts hidden, so the first run
                // publishes true.
                isVisible = !isVisible;
                _events.GetEvent<TVisibilityEvent>().Publish(isVisible);
            };
        }

        private void Navigate(NavigationToViewEnum view)
        {
            // Set before publishing, so the model sees the new screen if it asks GetCurrentModule
            // while handling the event.
            _host.CurrentModule = view;
            _events.GetEvent<NavigationToModuleEvent>().Publish(view);
        }

        /// <summary>
        /// The constraint matches GetEvent's, so any event whose payload type fits can be published
        /// in one line.
        /// </summary>
        private void Publish<TEvent, TPayload>(TPayload payload) where TEvent : PubSubEvent<TPayload>, new()
        {
            _events.GetEvent<TEvent>().Publish(payload);
        }

        [Fact]
        public void NavigationRecomputesFlagsAndRaisesState()
        {
            bool? cropButtonVisible = null;
            bool? panelsViewButtonVisible = null;
            NavigationToViewEnum? module = null;
            _model.CropButtonVisibilityChangedAction += value => cropButtonVisible = value;
            _model.PanelsViewButtonVisibilityChangedAction += value => panelsViewButtonVisible = value;
            _model.ViewModuleChanged += value => module = value;
            // Zoom is switched on before any navigation, yet on the start screen the zoom getter
            // stays false.
            Publish<ZoomEnabled, bool>(true);
            Assert.False(_model.GetIsZoomCanExecute());

            // One navigation to ZoomEdit turns on zoom, crop and full screen together and raises
            // button visibility and the module.
            Navigate(NavigationToViewEnum.ZoomEdit);

            Assert.True(_model.GetIsZoomCanExecute());
            Assert.True(_model.GetIsCropCanExecute());
            Assert.True(_model.GetIsFullScreenModeCanExecute());
            Assert.True(cropButtonVisible);
            Assert.True(panelsViewButtonVisible);
            Assert.Equal(NavigationToViewEnum.ZoomEdit, module);
        }

        [Fact]
        public void InitializePushesStateThroughDispatcherOnly()
        {
            var historyRaised = 0;
            _model.HistoryCanExecuteAction += () => historyRaised++;

            // Without a dispatcher nothing is raised and nothing throws.
            _model.Initialize(null);
            Assert.Equal(0, historyRaised);

            // With the host, the state goes through InvokeAsync exactly once; FakeHost runs it
            // inline, so the history event has fired when Initialize returns.
            _model.Initialize(_host);
            Assert.Equal(1, _host.DispatchedCount);
            Assert.Equal(1, historyRaised);
        }

        [Fact]
        public void PanelTogglesRunCommandsAndVisibilityComesBack()
        {
            var raised = new List<string>();
            _model.RightPanelVisibilityChangedAction += value => raised.Add("right " + value);
            _model.SearchVisibilityChanged += value => raised.Add("search " + value);
            _model.LeftPanelVisibilityChangedAction += value => raised.Add("left " + value);
            _model.ImageAttributesPanelVisibilityChangedAction += value => raised.Add("attributes " + value);
            _model.PresetsPanelVisibilityChangedAction += value => raised.Add("presets " + value);

            // Each call runs one panel's command, whose closure flips hidden to visible and
            // publishes true; the model then raises its own event with true. The expected list
            // shows StripePanelIsVisibleChanged driving the left panel.
            _model.RightPanelIsVisibleChanged();
            _model.SearchDialogVisibilityChanged();
            _model.StripePanelIsVisibleChanged();
            _model.ImageAttributesPanelIsVisibleChanged();
            // Unlike the other toggles, the presets toggle takes a value.
            _model.PresetsPanelVisibilityChange(true);

            Assert.Equal(new[] { "right True", "search True", "left True", "attributes True", "presets True" }, raised);
        }

        [Fact]
        public void RightPanelButtonsPublishModuleAndToggleOnlyWhenNeeded()
        {
            var views = new List<NavigationToViewRightPanelEnum>();
            var filtersVisibility = new List<bool>();
            _model.RightPanelViewChanged += views.Add;
            // Subscribed on the aggregator directly, because the model publishes this event
            // instead of raising a C# event.
            _events.GetEvent<FiltersPanelVisibilityChanged>().Subscribe(filtersVisibility.Add, ThreadOption.UIThread);

            // Library opens the hidden right panel: one command run.
            _model.LibraryIsCheckedChanged(true);
            Assert.Equal(1, _panelCommandRuns[typeof(RightPanelVisibilityChanged)]);

            // Develop with the panel already visible leaves the count at 1.
            _model.DevelopIsCheckedChanged(true);
            Assert.Equal(1, _panelCommandRuns[typeof(RightPanelVisibilityChanged)]);

            // Info unchecked runs the command again, count 2, which flips the panel back to
            // hidden.
            _model.InfoIsCheckedChanged(false);
            Assert.Equal(2, _panelCommandRuns[typeof(RightPanelVisibilityChanged)]);

            Assert.Equal(new[] { NavigationToViewRightPanelEnum.Library, NavigationToViewRightPanelEnum.Develop, NavigationToViewRightPanelEnum.Info }, views);
            // Each of the three presses publishes the filters panel as hidden.
            Assert.Equal(new[] { false, false, false }, filtersVisibility);
        }

        [Fact]
        public void ZoomFollowsZoomEnabledThenScaleLimits()
        {
            var zoomInRaised = 0;
            _model.ZoomInCanExecuteAction += () => zoomInRaised++;
            // Navigation raises ZoomInCanExecuteAction too, so the count is reset to measure only
            // the next publish.
            Navigate(NavigationToViewEnum.ZoomEdit);
            zoomInRaised = 0;

            // ZoomEnabled true raises once and enables zoom, zoom in and zoom out together.
            Publish<ZoomEnabled, bool>(true);
            Assert.Equal(1, zoomInRaised);
            Assert.True(_model.GetIsZoomCanExecute());
            Assert.True(_model.GetIsZoomInCanExecute());
            Assert.True(_model.GetIsZoomOutCanExecute());

            // The increase limit affects zoom in only; zoom out stays true until the reduce limit
            // arrives, and ZoomEnabled false then turns zoom off as a whole.
            Publish<IsCanIncreaseScaleChangedEvent, bool>(false);
            Assert.False(_model.GetIsZoomInCanExecute());
            Assert.True(_model.GetIsZoomOutCanExecute());

            Publish<IsCanReduceScaleChangedEvent, bool>(false);
            Assert.False(_model.GetIsZoomOutCanExecute());

            Publish<ZoomEnabled, bool>(false);
            Assert.False(_model.GetIsZoomCanExecute());
        }

        [Fact]
        public void CompareEventsAnswerGettersAndMediatorCommands()
        {
            var compareRaised = 0;
            var quickCompareRaised = 0;
            _model.ImageCompareCanExecuteAction += () => compareRaised++;
            _model.ImageQuickCompareCanExecuteAction += () => quickCompareRaised++;
            var content = _mediator.ContentCommands;
            // MediatorCommand.CanExecute returns true when no FunctionCanExecute is set, so false
            // here shows the model has installed its own predicate on the shared full-screen
            // command.
            Assert.False(content.FullScreen.CanExecute());

            // Each publish raises its matching event once and shows in both the getters and the
            // shared commands.
            Publish<CompareEnabled, bool>(false);
            Publish<QuickCompareEnabled, bool>(false);

            Assert.Equal(1, compareRaised);
            Assert.Equal(1, quickCompareRaised);
            Assert.False(_model.GetIsImageCompareCanExecute());
            Assert.False(_model.GetIsImageQuickCompareCanExecute());
            Assert.False(content.Compare.CanExecute());
            Assert.False(content.QuickCompare.CanExecute());

            Publish<CompareEnabled, bool>(true);
            // Compare is switched back on, and both commands are then checked on ZoomEdit.
            Navigate(NavigationToViewEnum.ZoomEdit);
            Assert.True(content.Compare.CanExecute());
            Assert.True(content.FullScreen.CanExecute());
        }

        [Fact]
        public void SelectedImageTurnsShareOnAndOff()
        {
            var shareVisibility = new List<bool>();
            _model.ShareVisibilityChanged += shareVisibility.Add;
            // Navigation raises ShareVisibilityChanged too, so the list is cleared to record only
            // the two selections.
            Navigate(NavigationToViewEnum.ZoomEdit);
            shareVisibility.Clear();

            // No selected model gives false and an image gives true, hence the expected false,
            // true.
            Publish<SelectedImageModelChanged, SelectedImageChangedParameters>(new SelectedImageChangedParameters());
            Publish<SelectedImageModelChanged, SelectedImageChangedParameters>(new SelectedImageChangedParameters { SelectedModel = new ImageModel() });

            Assert.Equal(new[] { false, true }, shareVisibility);
            Assert.True(_model.GetIsSharePopupCanExecute());

            // On LibraryNoImageSelected an image still enables share but not the share popup, so
            // the two getters disagree.
            Navigate(NavigationToViewEnum.LibraryNoImageSelected);
            Publish<SelectedImageModelChanged, SelectedImageChangedParameters>(new SelectedImageChangedParameters { SelectedModel = new ImageModel() });
            Assert.True(_model.GetIsShareCanExecute());
            Assert.False(_model.GetIsSharePopupCanExecute());
        }

        [Fact]
        public void GalleryImagesAndNodeSelectionDriveRightPanelButtons()
        {
            bool? modeButtonsEnabled = null;
            bool? libraryEnabled = null;
            bool? developEnabled = null;
            _model.RightPanelModeButtonsEnabledChanged += value => modeButtonsEnabled = value;
            _model.LibraryButtonEnabledChanged += value => libraryEnabled = value;
            _model.DevelopButtonEnabledChanged += value => developEnabled = value;

            // Empty gallery: mode buttons and develop off, library still on.
            Publish<GalleryImagesAdded, ImagesUpdatedArgs>(new ImagesUpdatedArgs { ChildImages = new ImageModel[0] });
            Assert.False(modeButtonsEnabled);
            Assert.True(libraryEnabled);
            Assert.False(developEnabled);

            // One image turns mode buttons and develop on.
            Publish<GalleryImagesAdded, ImagesUpdatedArgs>(new ImagesUpdatedArgs { ChildImages = new[] { new ImageModel() } });
            Assert.True(modeButtonsEnabled);
            Assert.True(developEnabled);

            // The trash flag is set first; the node-change event then makes the model read it and
            // disable develop.
            _host.IsCurrentNodeTrash = true;
            Publish<SelectedNodeModelChanged, CatalogNodeModel>(new CatalogNodeModel());
            Assert.False(developEnabled);
        }

        [Fact]
        public void PresetsAndAdjustersNeedScreenAndPermission()
        {
            // The finally revokes both permissions, so a failed assertion cannot leave them
            // granted in the static ApplicationHelper for later tests.
            try
            {
                ApplicationHelper.SetEnabled(PermissionEnum.Presets, true);
                ApplicationHelper.SetEnabled(PermissionEnum.AllAdjusters, true);
                // Granted but still on the start screen: both false.
                Assert.False(_model.GetPresetsCommandCanExecute());
                Assert.False(_model.GetAdjustersCommandCanExecute());

                Navigate(NavigationToViewEnum.ZoomEdit);
                Assert.True(_model.GetPresetsCommandCanExecute());
                Assert.True(_model.GetAdjustersCommandCanExecute());

                // Presets stay allowed where adjusters are not.
                Navigate(NavigationToViewEnum.SimilaritiesCleanup);
                Assert.True(_model.GetPresetsCommandCanExecute());
                Assert.False(_model.GetAdjustersCommandCanExecute());

                // Revoked while on SimilaritiesCleanup: both false again, so screen and permission
                // are both required.
                ApplicationHelper.SetEnabled(PermissionEnum.Presets, false);
                ApplicationHelper.SetEnabled(PermissionEnum.AllAdjusters, false);
                Assert.False(_model.GetPresetsCommandCanExecute());
                Assert.False(_model.GetAdjustersCommandCanExecute());
            }
            finally
            {
                ApplicationHelper.SetEnabled(PermissionEnum.Presets, false);
                ApplicationHelper.SetEnabled(PermissionEnum.AllAdjusters, false);
            }
        }

        [Fact]
        public void OnboardingLocksButtonsAndIgnoresNavigation()
        {
            bool? cropButtonVisible = null;
            _model.CropButtonVisibilityChangedAction += value => cropButtonVisible = value;
            // Starts on ZoomEdit so crop is on before onboarding begins.
            Navigate(NavigationToViewEnum.ZoomEdit);

            // Onboarding on hides the crop button and disables crop and full screen.
            _model.SetEnabledForOnboarding(true);
            Assert.False(cropButtonVisible);
            Assert.False(_model.GetIsCropCanExecute());
            Assert.False(_model.GetIsFullScreenModeCanExecute());

            // Navigation during onboarding is ignored: crop stays off.
            Navigate(NavigationToViewEnum.ZoomEdit);
            Assert.False(_model.GetIsCropCanExecute());

            // Turning onboarding off restores nothing by itself; the next navigation does.
            _model.SetEnabledForOnboarding(false);
            Assert.False(_model.GetIsCropCanExecute());
            Navigate(NavigationToViewEnum.ZoomEdit);
            Assert.True(_model.GetIsCropCanExecute());
        }

        [Fact]
        public void TrashDisablesCropPresetsAndDevelop()
        {
            bool? cropButtonVisible = null;
            bool? presetsVisible = null;
            bool? developEnabled = null;
            _model.CropButtonVisibilityChangedAction += value => cropButtonVisible = value;
            _model.PresetsVisibilityChangedAction += value => presetsVisible = value;
            _model.DevelopButtonEnabledChanged += value => developEnabled = value;
            // Baseline on a normal node: presets shown, develop on, not trash.
            Navigate(NavigationToViewEnum.ZoomEdit);
            Assert.True(presetsVisible);
            Assert.True(developEnabled);
            Assert.False(_model.GetIsCurrentNodeTrash());

            // The trash flag is set, then a navigation to the same screen makes the model
            // recompute; crop, presets and develop all go off.
            _host.IsCurrentNodeTrash = true;
            Navigate(NavigationToViewEnum.ZoomEdit);

            Assert.True(_model.GetIsCurrentNodeTrash());
            Assert.False(_model.GetIsCropCanExecute());
            Assert.False(cropButtonVisible);
            Assert.False(presetsVisible);
            Assert.False(developEnabled);
        }

        [Fact]
        public void PluginModeHidesPanelsViewAndPhotoshopPluginHidesCrop()
        {
            bool? cropButtonVisible = null;
            bool? panelsViewButtonVisible = null;
            _model.CropButtonVisibilityChangedAction += value => cropButtonVisible = value;
            _model.PanelsViewButtonVisibilityChangedAction += value => panelsViewButtonVisible = value;

            // Plugin mode hides the panels view button but keeps crop.
            _host.IsPluginMode = true;
            Navigate(NavigationToViewEnum.ZoomEdit);
            Assert.False(panelsViewButtonVisible);
            Assert.True(cropButtonVisible);

            _host.IsPluginMode = false;
            // A Photoshop plugin outside plugin mode keeps the panels view button but hides crop.
            _host.IsPhotoshop = true;
            Navigate(NavigationToViewEnum.ZoomEdit);
            Assert.True(panelsViewButtonVisible);
            Assert.False(cropButtonVisible);
        }

        [Fact]
        public void AllButtonsFlagCarriesAcrossScreensThatDoNotSetIt()
        {
            // ZoomEdit enables history and zoom, and StartScreen leaves them as they were.
            Publish<ZoomEnabled, bool>(true);
            Navigate(NavigationToViewEnum.ZoomEdit);
            Navigate(NavigationToViewEnum.StartScreen);
            Assert.True(_model.GetIsHistoryCanExecute());
            Assert.True(_model.GetIsZoomCanExecute());

            // LibraryNoImageSelected turns them off, and StartScreen keeps them off even after an
            // image is selected.
            Navigate(NavigationToViewEnum.LibraryNoImageSelected);
            Navigate(NavigationToViewEnum.StartScreen);
            Publish<SelectedImageModelChanged, SelectedImageChangedParameters>(new SelectedImageChangedParameters { SelectedModel = new ImageModel() });
            Assert.False(_model.GetIsHistoryCanExecute());
            Assert.False(_model.GetIsZoomCanExecute());
            Assert.False(_model.GetIsZoomInCanExecute());
            Assert.False(_model.GetIsSharePopupCanExecute());
        }

        [Fact]
        public void NullPayloadsCountAsNone()
        {
            bool? modeButtonsEnabled = null;
            bool? shareVisible = null;
            _model.RightPanelModeButtonsEnabledChanged += value => modeButtonsEnabled = value;
            _model.ShareVisibilityChanged += value => shareVisible = value;
            Navigate(NavigationToViewEnum.ZoomEdit);
            Assert.True(modeButtonsEnabled);
            Assert.True(shareVisible);

            // A null gallery payload counts as no images, and a null selection as no image.
            Publish<GalleryImagesAdded, ImagesUpdatedArgs>(null);
            Publish<SelectedImageModelChanged, SelectedImageChangedParameters>(null);
            // A null presets value still runs the presets panel command exactly once.
            _model.PresetsPanelVisibilityChange(null);

            Assert.False(modeButtonsEnabled);
            Assert.False(shareVisible);
            Assert.Equal(1, _panelCommandRuns[typeof(PresetsPanelVisibilityChanged)]);
        }
    }
}
