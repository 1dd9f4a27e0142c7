/*
 * Screens the host can switch to, carried by NavigationToModuleEvent.
 */
namespace Common.Infrastructure.Enums
{
    public enum NavigationToViewEnum
    {
        StartScreen,
        LibraryImport,
        ImportResult,
        LibraryEmpty,
        LibraryNoImageSelected,
        EditPanelImageView,
        SaveEditing,
        DuplicatesCleanup,
        DuplicatesComparison,
        SimilaritiesCleanup,
        OperationManagerSelectiveEdit,
        EditingCanvas,
        ZoomEdit,
        PortraitNetAdjusterView,
        ReplaceSkyView,
        Portrait,
        Faces
    }

    /// <summary>
    /// The three views the right-panel buttons select.
    /// </summary>
    public enum NavigationToViewRightPanelEnum
    {
        Library,
        Develop,
        Info
    }
}
