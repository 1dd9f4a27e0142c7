/*
 * Empty class sent as payload when another catalog node is selected.
 */
namespace Luminar.DAM.Core.Models.Nodes
{
    public class CatalogNodeModel
    {
    }
}
