/*
 * Shared static state: zip path, application name and error text.
 */
namespace UpdateTool
{
    public static class Arguments
    {
        public static string ZipFile;
        public static string ApplicationName;
        public static string Error;
    }
}
