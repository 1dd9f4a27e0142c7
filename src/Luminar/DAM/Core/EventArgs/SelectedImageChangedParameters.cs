/*
 * Payload naming the selected image; tests also send it with none.
 */
using Luminar.DAM.Core.DataModels;

namespace Luminar.DAM.Core.EventArgs
{
    public class SelectedImageChangedParameters
    {
        public ImageModel SelectedModel { get; set; }
    }
}
