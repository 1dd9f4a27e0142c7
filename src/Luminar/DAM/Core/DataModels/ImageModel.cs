/*
 * Empty class; an instance only marks that an image is present.
 */
namespace Luminar.DAM.Core.DataModels
{
    public class ImageModel
    {
    }
}
