/*
 * Tells whether the catalog node currently open is the trash.
 */
namespace Luminar.DAM.Core.Interfaces
{
    public interface INodeNavigator
    {
        bool IsCurrentNodeTrash { get; }
    }
}
