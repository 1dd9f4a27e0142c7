/*
 * Catalog events: selected image changed, images added to the gallery, or another node selected.
 */
using Luminar.DAM.Core.EventArgs;
using Luminar.DAM.Core.Models.Nodes;
using Prism.Events;

namespace Luminar.DAM.Core.DAMEvents
{
    public class SelectedImageModelChanged : PubSubEvent<SelectedImageChangedParameters> { }

    public class GalleryImagesAdded : PubSubEvent<ImagesUpdatedArgs> { }

    public class SelectedNodeModelChanged : PubSubEvent<CatalogNodeModel> { }
}
