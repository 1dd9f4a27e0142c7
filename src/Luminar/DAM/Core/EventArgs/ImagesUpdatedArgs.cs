/*
 * Payload listing images added to the gallery; the list may be empty.
 */
using System.Collections.Generic;
using Luminar.DAM.Core.DataModels;

namespace Luminar.DAM.Core.EventArgs
{
    public class ImagesUpdatedArgs
    {
        public IReadOnlyCollection<ImageModel> ChildImages { get; set; }
    }
}
