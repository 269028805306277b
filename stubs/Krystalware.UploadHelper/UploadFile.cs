// Replacement for the UploadFile of the Krystalware upload helper library: a file to send in a form.
namespace Krystalware.UploadHelper
{
    public class UploadFile
    {
        public UploadFile(string fileName, string fieldName, string contentType)
        {
            FileName = fileName;
            FieldName = fieldName;
            ContentType = contentType;
        }

        public string FileName { get; private set; }
        public string FieldName { get; private set; }
        public string ContentType { get; private set; }
    }
}
