/*
 * Keeps the enabled and visible state of the top toolbar's buttons and panels, and reports changes
 * to the view through plain .NET events. Prism event-aggregator subscriptions bring in state such
 * as zoom limits, compare availability, panel visibility, navigation and selection. The handlers
 * store this state in private flags and re-broadcast it through the Raise helpers. The
 * Get…CanExecute methods read those flags back for commands, and three shared mediator commands
 * are wired to them directly. Navigating to a module resets most flags to defaults and then
 * applies per-view overrides, unless onboarding mode has frozen them. User actions go out through
 * the mediator's panel-visibility commands and the event aggregator.
 */
using System;
using System.Linq;
using Common.Core;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events.Navigation;
using Common.Infrastructure.Events.PanelsVisibility;
using Common.Infrastructure.Events.TopToolbarEnabledEvents;
using Common.Infrastructure.Events.ZoomEvents;
using Common.Infrastructure.Helpers;
using Common.Infrastructure.Interfaces.Managers;
using Common.Infrastructure.Mediators;
using Common.Infrastructure.Tasks;
using Common.Plugin;
using Common.Web.Helpers;
using Luminar.DAM.Core.DAMEvents;
using Luminar.DAM.Core.DataModels;
using Luminar.DAM.Core.EventArgs;
using Luminar.DAM.Core.Interfaces;
using Luminar.DAM.Core.Models.Nodes;
using Prism.Events;

namespace Luminar4.TopToolBar.Models
{
    public class TopToolbarEnabledModel
    {
        /// <summary>
        /// Used for the trash checks that gate crop, presets and the develop button;
        /// GetIsCurrentNodeTrash tolerates it being null.
        /// </summary>
        private readonly INodeNavigator _nodeNavigator;
        /// <summary>
        /// Queried for the current module both at construction and whenever presets or adjusters
        /// availability is asked for.
        /// </summary>
        private readonly INavigationManager _navigationManager;
        protected readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Parameterless events tell listeners to re-query the matching Get…CanExecute method; they
        /// carry no value of their own.
        /// </summary>
        public event Action SharePopupCanExecuteAction;
        public event Action ZoomCanExecuteAction;
        public event Action ZoomInCanExecuteAction;
        public event Action ZoomOutCanExecuteAction;
        public event Action ImageCompareCanExecuteAction;
        public event Action ImageQuickCompareCanExecuteAction;
        public event Action HistoryCanExecuteAction;
        public event Action PresetsEnabledChanged;

        /// <summary>
        /// Events typed with a bool or enum carry the new state itself, so listeners need not call
        /// back into the model.
        /// </summary>
        public event Action<bool> CatalogNavigationEnabledChanged;

        public event Action<bool> QuickPreviewVisibilityChangedAction;
        public event Action<bool> ImageCompareVisibilityChangedAction;
        public event Action<bool> LeftPanelVisibilityChangedAction;
        public event Action<bool> RightPanelVisibilityChangedAction;
        public event Action<bool> ImageAttributesPanelVisibilityChangedAction;
        public event Action<bool> PanelsViewButtonVisibilityChangedAction;
        public event Action<bool> CropButtonVisibilityChangedAction;

        public event Action<bool> PresetsVisibilityChangedAction;
        public event Action<bool> PresetsPanelVisibilityChangedAction;
        public event Action<bool> ToolsVisibilityChanged;
        public event Action<bool> RightPanelModeButtonsEnabledChanged;
        public event Action<bool> LibraryButtonEnabledChanged;
        public event Action<bool> DevelopButtonEnabledChanged;
        public event Action<bool> SearchButtonVisibilityChanged;
        public event Action<bool> SearchVisibilityChanged;
        public event Action<NavigationToViewRightPanelEnum> RightPanelViewChanged;

        public event Action<NavigationToViewEnum> ViewModuleChanged;
        public event Action<bool> ShareVisibilityChanged;
        public event Action CropIsCheckedChanged;

        #region Fields

        /// <summary>
        /// Assigned in Init; the public panel methods dereference it, so they rely on construction
        /// having completed.
        /// </summary>
        private ICommonCommandMediatorContainer _mediatorContainer;
        private bool _isEnableZoomIn;
        private bool _isEnableZoomOut;
        /// <summary>
        /// The zoom flag is the master switch, and _isEnableZoomIn/_isEnableZoomOut refine it per
        /// direction from the scale-limit events.
        /// </summary>
        private bool _isEnabledZoom;
        /// <summary>
        /// Gates history, the share popup and all zoom commands. Several views set it true, only
        /// LibraryNoImageSelected sets it false, and every other view leaves the previous value in
        /// place.
        /// </summary>
        private bool _isAllButtonEnabled;
        private bool _isEnabledQuickCompare;
        private bool _isEnabledCompare;
        private bool _isEnabledCrop;
        private bool _isFullScreenEnabled;
        private bool _isCatalogNavigationEnabled;

        private bool _isSearchButtonVisible;
        private bool _isPanelsViewButtonVisible;
        private bool _isPresetsPanelButtonVisible;
        private bool _isLeftPanelVisible;
        private bool _isRightPanelVisible;
        private bool _isImageAttributesPanelVisible;
        private bool _isRightPanelModuleChangeEnabled;
        private bool _isLibraryPanelChangeEnabled;
        private bool _isEnabledShare;
        private bool _isCropButtonVisible;
        /// <summary>
        /// While true, module navigation no longer recalculates the flags, so the onboarding
        /// restrictions hold.
        /// </summary>
        private bool _isOnboardingMode;
        private IPluginHelper _pluginHelper;
        #endregion

        #region Constructors

        /// <summary>
        /// All dependencies are stored before Init runs, because Init immediately reads
        /// _navigationManager and, through the module recalculation, _nodeNavigator and
        /// _pluginHelper.
        /// </summary>
        public TopToolbarEnabledModel(INodeNavigator nodeNavigator, IPluginHelper pluginHelper, INavigationManager navigationManager, IEventAggregator eventAggregator)
        {
            _pluginHelper = pluginHelper;
            _nodeNavigator = nodeNavigator;
            _eventAggregator = eventAggregator;
            _navigationManager = navigationManager;
            // Any events raised during Init reach no listener, since no outside code can hold this
            // instance yet; Initialize re-broadcasts the full state later.
            Init();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Executes the argument-less presets panel command and then reports the new checked state
        /// to analytics without awaiting it; a null isChecked is sent as false.
        /// </summary>
        public void PresetsPanelVisibilityChange(bool? isChecked)
        {
            _mediatorContainer.PanelsVisibilityCommands.PresetsPanelVisibilityChange.Execute();

            Analytics.SendAsync(AnalyticsEventsEnum.MetadataPanel, isChecked.GetValueOrDefault()).DontAwait();
        }

        /// <summary>
        /// Library, Develop and Info share ChangeRightPanelVisibility and differ only in the
        /// right-panel mode they publish.
        /// </summary>
        public void LibraryIsCheckedChanged(bool isChecked)
        {
            ChangeRightPanelVisibility(isChecked, NavigationToViewRightPanelEnum.Library);
        }

        public void DevelopIsCheckedChanged(bool isChecked)
        {
            ChangeRightPanelVisibility(isChecked, NavigationToViewRightPanelEnum.Develop);
        }

        public void InfoIsCheckedChanged(bool isChecked)
        {
            ChangeRightPanelVisibility(isChecked, NavigationToViewRightPanelEnum.Info);
        }

        public void RightPanelIsVisibleChanged()
        {
            _mediatorContainer.PanelsVisibilityCommands.RightPanelVisibilityChange.Execute();
        }

        public void SearchDialogVisibilityChanged()
        {
            _mediatorContainer.PanelsVisibilityCommands.SearchDialogVisibilityChange.Execute();
        }

        public void StripePanelIsVisibleChanged()
        {
            _mediatorContainer.PanelsVisibilityCommands.LeftPanelVisibilityChange.Execute();
        }

        public void ImageAttributesPanelIsVisibleChanged()
        {
            _mediatorContainer.PanelsVisibilityCommands.ImageAttributesPanelVisibilityChange.Execute();
        }

        /// <summary>
        /// Publishes the requested right-panel mode first, so the panel shows the correct content
        /// once it opens. The visibility command takes no argument, so it runs only when the cached
        /// _isRightPanelVisible differs from the request. For example, with the panel visible,
        /// isVisible true executes nothing, while isVisible false executes it once. The filters
        /// panel is always told to hide afterwards.
        /// </summary>
        private void ChangeRightPanelVisibility(bool isVisible, NavigationToViewRightPanelEnum navigationMode)
        {
            _eventAggregator.GetEvent<NavigationToModuleRightPanelEvent>().Publish(navigationMode);
            if (_isRightPanelVisible != isVisible)
            {
                _mediatorContainer.PanelsVisibilityCommands.RightPanelVisibilityChange.Execute();
            }
            _eventAggregator.GetEvent<FiltersPanelVisibilityChanged>().Publish(false);
        }

        /// <summary>
        /// These getters return cached flags without side effects; search availability is the same
        /// flag as search button visibility.
        /// </summary>
        public bool GetIsShareCanExecute()
        {
            return _isEnabledShare;
        }

        public bool GetIsCropCanExecute()
        {
            return _isEnabledCrop;
        }

        public bool GetIsSearchCanExecute()
        {
            return _isSearchButtonVisible;
        }

        public bool GetIsImageCompareCanExecute()
        {
            return _isEnabledCompare;
        }

        public bool GetIsImageQuickCompareCanExecute()
        {
            return _isEnabledQuickCompare;
        }

        public bool GetIsFullScreenModeCanExecute()
        {
            return _isFullScreenEnabled;
        }

        /// <summary>
        /// Presets are unavailable in start, import, empty-library, edit-panel, saving and
        /// duplicates views and when no image is selected; in any other module the Presets
        /// permission decides.
        /// </summary>
        public bool GetPresetsCommandCanExecute()
        {
            switch (_navigationManager.GetCurrentModule())
            {
                case NavigationToViewEnum.StartScreen:
                case NavigationToViewEnum.LibraryImport:
                case NavigationToViewEnum.ImportResult:
                case NavigationToViewEnum.LibraryEmpty:
                case NavigationToViewEnum.EditPanelImageView:
                case NavigationToViewEnum.SaveEditing:
                case NavigationToViewEnum.DuplicatesCleanup:
                case NavigationToViewEnum.DuplicatesComparison:
                case NavigationToViewEnum.LibraryNoImageSelected:
                    return false;
                default:
                    return ApplicationHelper.IsEnabled(Common.Infrastructure.Enums.PermissionEnum.Presets);
            }
        }

        /// <summary>
        /// Same module list as presets plus SimilaritiesCleanup; outside these modules the
        /// AllAdjusters permission decides.
        /// </summary>
        public bool GetAdjustersCommandCanExecute()
        {
            switch (_navigationManager.GetCurrentModule())
            {
                case NavigationToViewEnum.StartScreen:
                case NavigationToViewEnum.LibraryImport:
                case NavigationToViewEnum.ImportResult:
                case NavigationToViewEnum.LibraryEmpty:
                case NavigationToViewEnum.EditPanelImageView:
                case NavigationToViewEnum.SaveEditing:
                case NavigationToViewEnum.DuplicatesCleanup:
                case NavigationToViewEnum.DuplicatesComparison:
                case NavigationToViewEnum.SimilaritiesCleanup:
                case NavigationToViewEnum.LibraryNoImageSelected:
                    {
                        return false;
                    }
                default:
                    return ApplicationHelper.IsEnabled(Common.Infrastructure.Enums.PermissionEnum.AllAdjusters);
            }
        }

        /// <summary>
        /// Cancel and Apply report true in every state.
        /// </summary>
        public bool GetIsCancelCommandCanExecute()
        {
            return true;
        }

        public bool GetIsApplyCommandCanExecute()
        {
            return true;
        }

        /// <summary>
        /// History depends only on the global button switch and ignores the per-view flags.
        /// </summary>
        public bool GetIsHistoryCanExecute()
        {
            if (!_isAllButtonEnabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires both the global switch and share being enabled. Share is set per module and
        /// overridden whenever the selected image changes.
        /// </summary>
        public bool GetIsSharePopupCanExecute()
        {
            if (!_isAllButtonEnabled)
            {
                return false;
            }

            if (!_isEnabledShare)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Zoom in and zoom out build on this check. For example, all buttons enabled, zoom enabled
        /// and _isEnableZoomIn false gives GetIsZoomInCanExecute false while zoom out can still be
        /// true.
        /// </summary>
        public bool GetIsZoomCanExecute()
        {
            if (!_isAllButtonEnabled)
            {
                return false;
            }

            return _isEnabledZoom;
        }

        public bool GetIsZoomInCanExecute()
        {
            return GetIsZoomCanExecute() && _isEnableZoomIn;
        }

        public bool GetIsZoomOutCanExecute()
        {
            return GetIsZoomCanExecute() && _isEnableZoomOut;
        }

        /// <summary>
        /// Returns false when no node navigator was supplied.
        /// </summary>
        public bool GetIsCurrentNodeTrash()
        {
            return _nodeNavigator?.IsCurrentNodeTrash ?? false;
        }

        #endregion

        #region Private Methods

        private void Init()
        {
            // Resolves the shared command mediator container that the panel-visibility commands go
            // through.
            _mediatorContainer = CommandMediatorContainer.Instance.GetMediator<ICommonCommandMediatorContainer>();

            // Every subscription uses ThreadOption.UIThread, so the events raised from these
            // handlers reach the view on the UI thread.
            _eventAggregator.GetEvent<IsCanReduceScaleChangedEvent>().Subscribe(OnIsCanReduceScaleChanged, ThreadOption.UIThread);
            _eventAggregator.GetEvent<IsCanIncreaseScaleChangedEvent>().Subscribe(OnIsCanIncreaseScaleChanged, ThreadOption.UIThread);
            _eventAggregator.GetEvent<PresetsPanelVisibilityChanged>().Subscribe(OnPresetsPanelVisibilityChanged, ThreadOption.UIThread);
            _eventAggregator.GetEvent<LeftPanelVisibilityChanged>().Subscribe(OnLeftPanelVisibilityChanged, ThreadOption.UIThread);
            _eventAggregator.GetEvent<RightPanelVisibilityChanged>().Subscribe(OnRightPanelVisibleChangedEvent, ThreadOption.UIThread);
            _eventAggregator.GetEvent<ImageAttributesPanelVisibilityChanged>().Subscribe(OnImageAttributesPanelVisibleChangedEvent, ThreadOption.UIThread);
            _eventAggregator.GetEvent<SearchDialogVisibilityChanged>().Subscribe(OnSearchVisibilityChanged, ThreadOption.UIThread);
            _eventAggregator.GetEvent<NavigationToModuleRightPanelEvent>().Subscribe(OnRightPanelModuleChanged, ThreadOption.UIThread);
            _eventAggregator.GetEvent<ZoomEnabled>().Subscribe(OnZoomEnabledChangedEvent, ThreadOption.UIThread);
            _eventAggregator.GetEvent<CompareEnabled>().Subscribe(OnCompareEnabledChangedEvent, ThreadOption.UIThread);
            _eventAggregator.GetEvent<QuickCompareEnabled>().Subscribe(OnQuickCompareEnabledChangedEvent, ThreadOption.UIThread);
            _eventAggregator.GetEvent<SelectedImageModelChanged>().Subscribe(OnSelectedImageModelChanged, ThreadOption.UIThread);
            _eventAggregator.GetEvent<NavigationToModuleEvent>().Subscribe(OnNavigationToModule, ThreadOption.UIThread);
            // The final Prism argument keeps a strong reference to these two subscribers, so they
            // are not dropped when only a weak reference would remain.
            _eventAggregator.GetEvent<GalleryImagesAdded>().Subscribe(OnGalleryImagesAdded, ThreadOption.UIThread, true);
            _eventAggregator.GetEvent<SelectedNodeModelChanged>().Subscribe(OnSelectedNodeModelChanged, ThreadOption.UIThread, true);            

            var containerMediator = CommandMediatorContainer.Instance.GetMediator<ICommonCommandMediatorContainer>();
            // The compare, quick compare and full-screen commands evaluate their CanExecute
            // through this model's cached flags.
            containerMediator.ContentCommands.Compare.FunctionCanExecute = GetIsImageCompareCanExecute;
            containerMediator.ContentCommands.QuickCompare.FunctionCanExecute = GetIsImageQuickCompareCanExecute;
            containerMediator.ContentCommands.FullScreen.FunctionCanExecute = GetIsFullScreenModeCanExecute;

            // Applies the current module's defaults straight away so the flags are valid before
            // any navigation event arrives.
            OnNavigationToModule(_navigationManager.GetCurrentModule());
        }

        /// <summary>
        /// Re-broadcasts every button and panel state asynchronously on the supplied dispatcher,
        /// after the view has subscribed; a null dispatcher means nothing is raised.
        /// </summary>
        public void Initialize(IDispatcher containerUiDispatcher)
        {
            containerUiDispatcher?.InvokeAsync(RaiseAllButtonsCanExecute);

        }
        #endregion
        #region CanExecuteRaise

        /// <summary>
        /// Each helper below fires one CanExecute re-query event and does nothing when no handler
        /// is attached.
        /// </summary>
        private void RaiseImageZoomCanExecute()
        {
            ZoomCanExecuteAction?.Invoke();
        }

        private void RaiseZoomInCanExecute()
        {
            ZoomInCanExecuteAction?.Invoke();
        }

        private void RaiseZoomOutCanExecute()
        {
            ZoomOutCanExecuteAction?.Invoke();
        }

        private void RaiseImageCompareCanExecute()
        {
            ImageCompareCanExecuteAction?.Invoke();
        }

        private void RaiseImageQuickCompareCanExecute()
        {
            ImageQuickCompareCanExecuteAction?.Invoke();
        }

        #endregion

        /// <summary>
        /// Passing true forces crop, compare, full screen, quick compare, catalog navigation,
        /// right-panel and library switching, panels view, presets and share off, then broadcasts
        /// everything. Passing false only clears the flag; the restricted values stay until the
        /// next module navigation recalculates them. The search button, _isAllButtonEnabled and the
        /// zoom flags are left untouched here.
        /// </summary>
        internal void SetEnabledForOnboarding(bool isOnboardingMode)
        {
            _isOnboardingMode = isOnboardingMode;
            if (isOnboardingMode)
            {
                _isCropButtonVisible = false;
                _isEnabledCompare = false;
                _isEnabledCrop = false;
                _isFullScreenEnabled = false;
                _isEnabledQuickCompare = false;
                _isCatalogNavigationEnabled = false;
                _isRightPanelModuleChangeEnabled = false;
                _isLibraryPanelChangeEnabled = false;
                _isPanelsViewButtonVisible = false;
                _isPresetsPanelButtonVisible = false;
                _isEnabledShare = false;
                RaiseAllButtonsCanExecute();
            }
        }

        /// <summary>
        /// Recomputes the toolbar for a newly shown module by first setting the shared defaults and
        /// then letting the switch override them per view. Returns early during onboarding, so
        /// navigation cannot re-enable the buttons that onboarding turned off. _isAllButtonEnabled
        /// and _isLeftPanelVisible have no default here and change only in the views that set them.
        /// </summary>
        private void RaiseAllEnabledByModuleChanged(NavigationToViewEnum view)
        {
            if (_isOnboardingMode)
            {
                return;
            }

            // The trash state is read once and reused for both crop visibility and crop
            // enablement. For example, a non-trash node outside the Photoshop plugin starts with
            // the crop button visible, while a trash node hides it.
            var isTrash = _nodeNavigator.IsCurrentNodeTrash;
            _isCropButtonVisible = !_pluginHelper.IsPhotoshopPlugin() && !isTrash;
            _isEnabledCompare = true;
            _isEnabledCrop = false;
            _isFullScreenEnabled = false;
            _isEnabledQuickCompare = true;
            _isSearchButtonVisible = false;
            _isCatalogNavigationEnabled = true;
            _isRightPanelModuleChangeEnabled = true;
            _isLibraryPanelChangeEnabled = true;
            _isPanelsViewButtonVisible = false;
            _isPresetsPanelButtonVisible = false;
            _isEnabledShare = true;
            // Views without a case, and those whose case changes only share, keep the defaults
            // above: compare and quick compare on, crop, full screen and search off.
            switch (view)
            {
                // Selective edit shows the quick preview and the panels and presets buttons, and
                // turns off crop and both compare modes.
                case NavigationToViewEnum.OperationManagerSelectiveEdit:
                    QuickPreviewVisibilityChangedAction?.Invoke(true);
                    _isCropButtonVisible = false;
                    _isPanelsViewButtonVisible = true;
                    _isPresetsPanelButtonVisible = true;
                    _isCatalogNavigationEnabled = true;
                    _isEnabledQuickCompare = false;
                    _isEnabledCompare = false;
                    break;
                // EditingCanvas hides compare and quick preview and is the only view that shows
                // the search button.
                case NavigationToViewEnum.EditingCanvas:
                    ImageCompareVisibilityChangedAction?.Invoke(false);
                    QuickPreviewVisibilityChangedAction?.Invoke(false);
                    _isAllButtonEnabled = true;
                    _isLeftPanelVisible = false;
                    _isCatalogNavigationEnabled = true;
                    _isEnabledShare = true;
                    _isCropButtonVisible = false;
                    _isSearchButtonVisible = true;
                    break;
                case NavigationToViewEnum.StartScreen:
                    _isEnabledShare = false;
                    break;
                case NavigationToViewEnum.LibraryEmpty:
                    _isEnabledShare = false;
                    break;
                case NavigationToViewEnum.LibraryImport:
                case NavigationToViewEnum.ImportResult:
                    _isEnabledShare = false;
                    break;
                // With no image selected, the global switch turns off history, the share popup and
                // zoom, and share is turned off as well.
                case NavigationToViewEnum.LibraryNoImageSelected:
                    _isAllButtonEnabled = false;
                    _isEnabledShare = false;
                    break;
                // ZoomEdit is the only view that enables full screen. Crop is enabled only for a
                // non-trash node, so on a trash node it stays false.
                case NavigationToViewEnum.ZoomEdit:
                    ImageCompareVisibilityChangedAction?.Invoke(true);
                    QuickPreviewVisibilityChangedAction?.Invoke(true);
                    _isPanelsViewButtonVisible = true;
                    _isPresetsPanelButtonVisible = true;
                    _isFullScreenEnabled = true;
                    _isAllButtonEnabled = true;
                    _isEnabledCrop = !isTrash;
                    _isCatalogNavigationEnabled = true;
                    break;
                // PortraitNetAdjusterView, ReplaceSkyView and Portrait lock catalog navigation and
                // right-panel and library switching, hide the left panel, and turn off compare and
                // share while keeping crop for non-trash nodes.
                case NavigationToViewEnum.PortraitNetAdjusterView:
                    _isLeftPanelVisible = false;
                    _isAllButtonEnabled = true;
                    _isEnabledCrop = !isTrash;
                    _isPanelsViewButtonVisible = true;
                    _isPresetsPanelButtonVisible = true;
                    _isCatalogNavigationEnabled = false;
                    _isRightPanelModuleChangeEnabled = false;
                    _isLibraryPanelChangeEnabled = false;
                    _isEnabledCompare = false;
                    _isEnabledShare = false;
                    break;
                case NavigationToViewEnum.ReplaceSkyView:
                    _isLeftPanelVisible = false;
                    _isEnabledCompare = false;
                    _isAllButtonEnabled = true;
                    _isEnabledCrop = !isTrash;
                    _isPanelsViewButtonVisible = true;
                    _isPresetsPanelButtonVisible = true;
                    _isCatalogNavigationEnabled = false;
                    _isRightPanelModuleChangeEnabled = false;
                    _isLibraryPanelChangeEnabled = false;
                    _isEnabledShare = false;
                    break;
                case NavigationToViewEnum.Portrait:
                    _isEnabledCompare = false;
                    _isLeftPanelVisible = false;
                    _isAllButtonEnabled = true;
                    _isEnabledCrop = !isTrash;
                    _isPanelsViewButtonVisible = true;
                    _isPresetsPanelButtonVisible = true;
                    _isCatalogNavigationEnabled = false;
                    _isRightPanelModuleChangeEnabled = false;
                    _isLibraryPanelChangeEnabled = false;
                    _isEnabledShare = false;
                    break;
                // The edit-panel image view turns off compare, quick compare, catalog navigation,
                // share and panel switching, hides the left panel, and enables crop for non-trash
                // nodes.
                case NavigationToViewEnum.EditPanelImageView:
                    _isEnabledCompare = false;
                    _isLeftPanelVisible = false;
                    _isEnabledCrop = !isTrash;
                    _isEnabledQuickCompare = false;
                    _isCatalogNavigationEnabled = false;
                    _isEnabledShare = false;
                    _isRightPanelModuleChangeEnabled = false;
                    _isLibraryPanelChangeEnabled = false;
                    break;
                // Saving and duplicates cleanup lock navigation and panel switching in the same
                // way, without touching crop.
                case NavigationToViewEnum.SaveEditing:
                    _isLeftPanelVisible = false;
                    _isCatalogNavigationEnabled = false;
                    _isEnabledCompare = false;
                    _isRightPanelModuleChangeEnabled = false;
                    _isLibraryPanelChangeEnabled = false;
                    _isEnabledShare = false;
                    break;
                case NavigationToViewEnum.DuplicatesCleanup:
                    _isEnabledCompare = false;
                    _isLeftPanelVisible = false;
                    _isCatalogNavigationEnabled = false;
                    _isRightPanelModuleChangeEnabled = false;
                    _isLibraryPanelChangeEnabled = false;
                    _isEnabledShare = false;
                    break;
                case NavigationToViewEnum.DuplicatesComparison:
                    _isEnabledShare = false;
                    break;
                // SimilaritiesCleanup is the only case that explicitly shows the left panel.
                case NavigationToViewEnum.SimilaritiesCleanup:
                    _isEnabledCompare = false;
                    _isLeftPanelVisible = true;
                    _isAllButtonEnabled = true;
                    _isEnabledShare = false;
                    _isEnabledQuickCompare = false;
                    _isEnabledCrop = !isTrash;
                    _isCatalogNavigationEnabled = false;
                    break;
                case NavigationToViewEnum.Faces:
                    _isEnabledCrop = !isTrash;
                    _isEnabledShare = false;
                    break;
                default:
                    break;
            }
            // The crop checked state is re-queried before the full broadcast, so listeners see the
            // new crop enablement.
            CropIsCheckedChanged?.Invoke();
            RaiseAllButtonsCanExecute();
        }

        private void RaiseCropButtonVisibilityChanged()
        {
            CropButtonVisibilityChangedAction?.Invoke(_isCropButtonVisible);
        }

        /// <summary>
        /// The module change is announced even during onboarding, when the recalculation above has
        /// been skipped.
        /// </summary>
        private void OnNavigationToModule(NavigationToViewEnum view)
        {
            RaiseAllEnabledByModuleChanged(view);
            ViewModuleChanged?.Invoke(view);
        }

        /// <summary>
        /// A different catalog node may or may not be the trash, so the develop button's state is
        /// recomputed.
        /// </summary>
        private void OnSelectedNodeModelChanged(CatalogNodeModel currentNode)
        {
            RaiseDevelopButtonEnabledChanged();
        }

        /// <summary>
        /// Setting zoom resets both directions to the same value; later scale-limit events narrow
        /// them again. All three re-query events fire so that dependent commands refresh.
        /// </summary>
        private void OnZoomEnabledChangedEvent(bool isEnabled)
        {
            _isEnabledZoom = isEnabled;
            _isEnableZoomIn = isEnabled;
            _isEnableZoomOut = isEnabled;

            RaiseZoomInCanExecute();
            RaiseZoomOutCanExecute();
            RaiseImageZoomCanExecute();
        }

        private void OnQuickCompareEnabledChangedEvent(bool isEnabled)
        {
            _isEnabledQuickCompare = isEnabled;
            RaiseImageQuickCompareCanExecute();
        }

        private void OnCompareEnabledChangedEvent(bool isEnabled)
        {
            _isEnabledCompare = isEnabled;
            RaiseImageCompareCanExecute();
        }

        private void CropModeChanged()
        {
            RaiseImageZoomCanExecute();
            RaiseImageCompareCanExecute();
            RaiseImageQuickCompareCanExecute();
            RaiseZoomInCanExecute();
            RaiseZoomOutCanExecute();
        }

        private void ZoomModeIsEnabledChanged()
        {
            RaiseImageZoomCanExecute();
        }

        private void ImageIsChanged()
        {
            RaiseImageZoomCanExecute();
            RaiseImageCompareCanExecute();
            RaiseImageQuickCompareCanExecute();
            RaiseZoomInCanExecute();
            RaiseZoomOutCanExecute();
        }

        /// <summary>
        /// Only the zoom-out direction changes, so only its command is re-queried.
        /// </summary>
        private void OnIsCanReduceScaleChanged(bool isCanReduce)
        {
            _isEnableZoomOut = isCanReduce;
            RaiseZoomOutCanExecute();
        }

        private void OnIsCanIncreaseScaleChanged(bool isCanIncrease)
        {
            _isEnableZoomIn = isCanIncrease;
            RaiseZoomInCanExecute();
        }

        private void OnIsCanIncreaseScaleChanged()
        {
            RaiseZoomOutCanExecute();
        }

        /// <summary>
        /// Presets panel visibility is forwarded without being cached.
        /// </summary>
        private void OnPresetsPanelVisibilityChanged(bool isVisible)
        {
            PresetsPanelVisibilityChangedAction?.Invoke(isVisible);
        }

        /// <summary>
        /// Caches the state and forwards it. RaiseLeftPanelVisibilityChanged reuses this method to
        /// re-broadcast the cached value.
        /// </summary>
        private void OnLeftPanelVisibilityChanged(bool isVisible)
        {
            _isLeftPanelVisible = isVisible;
            LeftPanelVisibilityChangedAction?.Invoke(isVisible);
        }

        /// <summary>
        /// The cached value is what ChangeRightPanelVisibility compares against before running the
        /// visibility command.
        /// </summary>
        private void OnRightPanelVisibleChangedEvent(bool isVisible)
        {
            _isRightPanelVisible = isVisible;
            RightPanelVisibilityChangedAction?.Invoke(isVisible);
        }

        private void OnSearchVisibilityChanged(bool isVisible)
        {
            RaiseSearchVisibilityChanged(isVisible);
        }

        /// <summary>
        /// The image attributes state is cached and forwarded to the view.
        /// </summary>
        private void OnImageAttributesPanelVisibleChangedEvent(bool isVisible)
        {
            _isImageAttributesPanelVisible = isVisible;
            ImageAttributesPanelVisibilityChangedAction?.Invoke(isVisible);
        }

        private void OnRightPanelModuleChanged(NavigationToViewRightPanelEnum view)
        {
            RightPanelViewChanged?.Invoke(view);
        }

        /// <summary>
        /// Share follows the selection: a selected model enables it, and a null parameter object or
        /// null model disables it, overriding the module default until the next navigation. Both
        /// the share visibility event and the share popup re-query fire.
        /// </summary>
        private void OnSelectedImageModelChanged(SelectedImageChangedParameters parameters)
        {
            _isEnabledShare = parameters?.SelectedModel != null;
            RaiseShareVisibilityChanged();
            SharePopupCanExecuteAction?.Invoke();
        }

        /// <summary>
        /// The panels view button is hidden in plugin mode regardless of the module's value.
        /// </summary>
        private void RaisePanelsViewButtonVisibilityChanged()
        {
            PanelsViewButtonVisibilityChangedAction?.Invoke(_isPanelsViewButtonVisible && !_pluginHelper.IsPluginMode);
        }

        private void RaiseCatalogNavigationEnabledChanged()
        {
            CatalogNavigationEnabledChanged?.Invoke(_isCatalogNavigationEnabled);
        }

        private void RaiseSearchButtonVisibilityChanged()
        {
            SearchButtonVisibilityChanged?.Invoke(GetIsSearchCanExecute());
        }

        private void RaiseLeftPanelVisibilityChanged()
        {
            OnLeftPanelVisibilityChanged(_isLeftPanelVisible);
        }

        /// <summary>
        /// Right-panel mode and library use their own flags, while develop is additionally blocked
        /// for the trash node.
        /// </summary>
        private void RaiseRightPanelModeButtonsEnabledChanged()
        {
            RightPanelModeButtonsEnabledChanged?.Invoke(_isRightPanelModuleChangeEnabled);
            LibraryButtonEnabledChanged?.Invoke(_isLibraryPanelChangeEnabled);
            RaiseDevelopButtonEnabledChanged();
        }

        /// <summary>
        /// Right-panel mode switching is enabled only when the event reports at least one child
        /// image; a null argument disables it.
        /// </summary>
        private void OnGalleryImagesAdded(ImagesUpdatedArgs args)
        {
            _isRightPanelModuleChangeEnabled = args?.ChildImages.Any() ?? false;
            RaiseRightPanelModeButtonsEnabledChanged();
        }

        /// <summary>
        /// The presets button is shown only when the current module allows it and the current node
        /// is not the trash.
        /// </summary>
        private void RaisePresetsVisibilityChanged()
        {
            var isTrash = _nodeNavigator.IsCurrentNodeTrash;
            var isPresetsAndCurrentNodeNotTrash = _isPresetsPanelButtonVisible && !isTrash;
            PresetsVisibilityChangedAction?.Invoke(isPresetsAndCurrentNodeNotTrash);
        }

        /// <summary>
        /// The trash node disables Develop even when right-panel mode switching is otherwise
        /// enabled.
        /// </summary>
        private void RaiseDevelopButtonEnabledChanged()
        {
            var isTrash = _nodeNavigator.IsCurrentNodeTrash;
            var isDevelopEnabledAndCurrentNodeNotTrash = _isRightPanelModuleChangeEnabled && !isTrash;
            DevelopButtonEnabledChanged?.Invoke(isDevelopEnabledAndCurrentNodeNotTrash);
        }

        private void RaiseShareVisibilityChanged()
        {
            ShareVisibilityChanged?.Invoke(GetIsShareCanExecute());
        }

        private void RaiseSearchVisibilityChanged(bool isVisible)
        {
            SearchVisibilityChanged?.Invoke(isVisible);
        }

        /// <summary>
        /// Broadcasts every visibility, enabled and CanExecute state from the cached flags, so it
        /// must run after those flags are updated. The share popup, presets and history re-queries
        /// fire last, after the per-button events.
        /// </summary>
        private void RaiseAllButtonsCanExecute()
        {
            RaiseCropButtonVisibilityChanged();
            RaiseCatalogNavigationEnabledChanged();
            RaiseSearchButtonVisibilityChanged();
            RaiseShareVisibilityChanged();
            RaisePanelsViewButtonVisibilityChanged();
            RaiseLeftPanelVisibilityChanged();
            RaisePresetsVisibilityChanged();
            RaiseImageZoomCanExecute();
            RaiseImageCompareCanExecute();
            RaiseImageQuickCompareCanExecute();
            RaiseZoomInCanExecute();
            RaiseZoomOutCanExecute();
            SharePopupCanExecuteAction?.Invoke();
            RaiseRightPanelModeButtonsEnabledChanged();

            PresetsEnabledChanged?.Invoke();
            HistoryCanExecuteAction?.Invoke();
        }
    }
}
