/*
 * Carries a call's success flag with its data as a DataSet or a formatted string.
 */
using System.Data;

namespace FT.GenericBL
{
    public class GenericResponse
    {
        public bool ResponseStatus { get; set; }
        public DataSet ResponseDataset { get; set; }
        public string ResponseString { get; set; }
    }
}
