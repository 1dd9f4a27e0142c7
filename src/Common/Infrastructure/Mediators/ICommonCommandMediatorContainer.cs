/*
 * Groups the shared mediator commands by area: five panel-visibility toggles and three content
 * commands. Each property is created once per container and never replaced. The toolbar and the
 * host sharing one container therefore reach the same MediatorCommand objects: one sets
 * FunctionCanExecute, the other ActionExecute.
 */
namespace Common.Infrastructure.Mediators
{
    public interface ICommonCommandMediatorContainer
    {
        PanelsVisibilityCommands PanelsVisibilityCommands { get; }

        ContentCommands ContentCommands { get; }
    }

    public class CommonCommandMediatorContainer : ICommonCommandMediatorContainer
    {
        public PanelsVisibilityCommands PanelsVisibilityCommands { get; } = new PanelsVisibilityCommands();

        public ContentCommands ContentCommands { get; } = new ContentCommands();
    }

    /// <summary>
    /// One command per toggleable panel; the host binds what each does.
    /// </summary>
    public class PanelsVisibilityCommands
    {
        public MediatorCommand PresetsPanelVisibilityChange { get; } = new MediatorCommand();

        public MediatorCommand RightPanelVisibilityChange { get; } = new MediatorCommand();

        public MediatorCommand SearchDialogVisibilityChange { get; } = new MediatorCommand();

        public MediatorCommand LeftPanelVisibilityChange { get; } = new MediatorCommand();

        public MediatorCommand ImageAttributesPanelVisibilityChange { get; } = new MediatorCommand();
    }

    public class ContentCommands
    {
        public MediatorCommand Compare { get; } = new MediatorCommand();

        public MediatorCommand QuickCompare { get; } = new MediatorCommand();

        public MediatorCommand FullScreen { get; } = new MediatorCommand();
    }
}
