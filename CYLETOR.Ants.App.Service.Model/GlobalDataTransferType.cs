/*
 * Names the two forms global data is sent in: compressed bytes or a DataSet.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    public enum GlobalDataTransferType
    {
        CompressedBytes = 0,
        DataSet =1
    }
}
